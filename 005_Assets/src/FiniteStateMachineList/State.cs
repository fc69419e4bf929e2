using System.Collections.Generic;

namespace FiniteStateMachineList
{
	/// <summary>
	/// A state of a unit: actions on entry, every frame and on exit, transitions checked before and after
	/// the frame's actions, and the events that may interrupt it (none listed: every event may).
	/// </summary>
	public class State
	{
		public StateId Id { get; private set; }

		private readonly List<StateAction> _entryActions = new List<StateAction>();
		private readonly List<StateAction> _currentActions = new List<StateAction>();
		private readonly List<StateAction> _exitActions = new List<StateAction>();
		private readonly List<Transition> _transitionsBefore = new List<Transition>();
		private readonly List<Transition> _transitionsAfter = new List<Transition>();
		private readonly List<EventID> _interruptEvents = new List<EventID>();

		private State(StateId id)
		{
			Id = id;
		}

		public static State WithName(StateId id, params EventID[] interruptEvents)
		{
			return new State(id).AddInterruptEvents(interruptEvents);
		}

		public State AddEntryActions(params StateAction[] actions)
		{
			Add(_entryActions, actions);
			return this;
		}

		public State AddCurrentActions(params StateAction[] actions)
		{
			Add(_currentActions, actions);
			return this;
		}

		public State AddExitActions(params StateAction[] actions)
		{
			Add(_exitActions, actions);
			return this;
		}

		public State ResetEntryActions(params StateAction[] actions)
		{
			_entryActions.Clear();
			return AddEntryActions(actions);
		}

		public State ResetCurrentActions(params StateAction[] actions)
		{
			_currentActions.Clear();
			return AddCurrentActions(actions);
		}

		/// <summary>Transitions checked before the frame's actions, ahead of those the state has already (a boss's special
		/// goes before its plain attack of the same range).</summary>
		public State AddTransitionsBefore(params Transition[] transitions)
		{
			if (transitions != null) _transitionsBefore.InsertRange(0, transitions);
			return this;
		}

		public State AddTransitionsAfter(params Transition[] transitions)
		{
			Add(_transitionsAfter, transitions);
			return this;
		}

		public State RemoveTransition(TransitionID id)
		{
			_transitionsBefore.RemoveAll(t => t.Id == id);
			_transitionsAfter.RemoveAll(t => t.Id == id);
			return this;
		}

		public State AddInterruptEvents(params EventID[] events)
		{
			Add(_interruptEvents, events);
			return this;
		}

		/// <summary>Drops every action and transition of the state.</summary>
		public State Clear()
		{
			_entryActions.Clear();
			_currentActions.Clear();
			_exitActions.Clear();
			_transitionsBefore.Clear();
			_transitionsAfter.Clear();
			return this;
		}

		public bool CanBeInterruptedBy(EventID eventId)
		{
			return _interruptEvents.Count == 0 || _interruptEvents.Contains(eventId);
		}

		internal void Enter() { Perform(_entryActions); }
		internal void Run() { Perform(_currentActions); }
		internal void Exit() { Perform(_exitActions); }
		internal Transition CheckBefore() { return FirstReady(_transitionsBefore); }
		internal Transition CheckAfter() { return FirstReady(_transitionsAfter); }

		private static Transition FirstReady(List<Transition> transitions)
		{
			// a condition may change the list (it can remove a transition): walk a copy
			foreach (var t in transitions.ToArray())
			{
				if (t.Check())
				{
					return t;
				}
			}
			return null;
		}

		private static void Perform(List<StateAction> actions)
		{
			foreach (var a in actions.ToArray())
			{
				if (a != null)
				{
					a.Perform();
				}
			}
		}

		private static void Add<T>(List<T> list, T[] items)
		{
			if (items != null)
			{
				list.AddRange(items);
			}
		}

		public override string ToString()
		{
			return Id.ToString();
		}
	}
}
