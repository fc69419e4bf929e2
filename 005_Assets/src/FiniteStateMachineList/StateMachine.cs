using System;
using System.Collections.Generic;
using Obravel.Logger;

namespace FiniteStateMachineList
{
	/// <summary>
	/// A unit's state machine. Each frame (RunActions) it takes the first pushed event that an event transition
	/// waits for and the current state lets through, else the current state's "before" transitions, then runs the
	/// state's current actions and checks its "after" transitions. Events the current state does not let through
	/// wait until a state does; events no transition waits for are dropped. Data pushed with an event
	/// (pairs of key, value; the key is a StateDataID or an enum of the same number) is stored when its transition fires.
	/// </summary>
	public class StateMachine
	{
		private class PendingEvent
		{
			public EventID id;
			public object[] data;
		}

		private readonly List<State> _states = new List<State>();
		private readonly List<Transition> _eventTransitions = new List<Transition>();
		private readonly List<PendingEvent> _events = new List<PendingEvent>();
		private readonly Dictionary<StateDataID, object> _data = new Dictionary<StateDataID, object>();

		private State _currentState;
		private string _logName = "";
		private bool _logEnabled;

		public StateMachine(params State[] states)
		{
			AddStates(states);
		}

		public State CurrentState
		{
			get { return _currentState; }
		}

		public StateId CurrentStateId
		{
			get { return _currentState == null ? StateId.None : _currentState.Id; }
		}

		public object this[StateDataID key]
		{
			get
			{
				object value;
				return _data.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				_data[key] = value;
			}
		}

		public StateMachine AddStates(params State[] states)
		{
			if (states != null)
			{
				foreach (var s in states)
				{
					if (s == null)
						continue;
					_states.RemoveAll(x => x.Id == s.Id);
					_states.Add(s);
				}
			}
			return this;
		}

		public StateMachine AddEventTransitions(params Transition[] transitions)
		{
			if (transitions != null)
			{
				foreach (var t in transitions)
				{
					if (t != null)
						_eventTransitions.Add(t);
				}
			}
			return this;
		}

		public StateMachine RemoveTransitionEvent(TransitionID id)
		{
			_eventTransitions.RemoveAll(t => t.Id == id);
			return this;
		}

		public State GetStateByName(StateId id)
		{
			foreach (var s in _states)
			{
				if (s.Id == id)
					return s;
			}
			return null;
		}

		public void SetLogData(string name, bool enabled)
		{
			_logName = name;
			_logEnabled = enabled;
		}

		public void Start()
		{
			if (_currentState == null && _states.Count > 0)
			{
				StartFrom(_states[0]);
			}
		}

		public void StartFrom(State state)
		{
			_currentState = state;
			if (_logEnabled)
			{
				Log.d("[FSM {0}] start in {1}", _logName, state);
			}
			if (state != null)
			{
				state.Enter();
			}
		}

		#region Events
		public void PushEvent(EventID id, params object[] data)
		{
			// one pending event of a kind: the newest data wins
			foreach (var e in _events)
			{
				if (e.id == id)
				{
					e.data = data;
					return;
				}
			}
			_events.Add(new PendingEvent { id = id, data = data });
		}

		public void ClearEvent(EventID id)
		{
			_events.RemoveAll(e => e.id == id);
		}

		public bool HasEvent(EventID id)
		{
			foreach (var e in _events)
			{
				if (e.id == id)
					return true;
			}
			return false;
		}
		#endregion

		public void RunActions()
		{
			if (_currentState == null)
			{
				Start();
				if (_currentState == null)
					return;
			}

			if (ProcessEvents())
				return;

			var before = _currentState.CheckBefore();
			if (before != null)
			{
				MakeTransition(before, null);
				return;
			}

			_currentState.Run();

			var after = _currentState.CheckAfter();
			if (after != null)
			{
				MakeTransition(after, null);
			}
		}

		private bool ProcessEvents()
		{
			foreach (var e in _events.ToArray())
			{
				bool anyListener = false;
				foreach (var t in _eventTransitions.ToArray())
				{
					if (!t.ListensTo(e.id))
						continue;
					anyListener = true;
					if (!_currentState.CanBeInterruptedBy(e.id) || !t.Check())
						continue;

					_events.Remove(e);
					MakeTransition(t, e.data);
					return true;
				}
				if (!anyListener)
				{
					_events.Remove(e);
				}
			}
			return false;
		}

		private void MakeTransition(Transition transition, object[] data)
		{
			var from = _currentState;
			if (_logEnabled)
			{
				Log.d("[FSM {0}] {1} -> {2} ({3})", _logName, from, transition.Target, transition.Id);
			}
			from.Exit();
			StoreData(data);
			transition.RunActions();
			_currentState = transition.Target;
			_currentState.Enter();
		}

		private void StoreData(object[] data)
		{
			if (data == null)
				return;
			for (int i = 0; i + 1 < data.Length; i += 2)
			{
				var key = data[i];
				if (key == null)
					continue;
				var id = key is StateDataID ? (StateDataID)key : (StateDataID)Convert.ToInt32(key);
				_data[id] = data[i + 1];
			}
		}

		public override string ToString()
		{
			return string.Format("StateMachine {0}: {1}", _logName, CurrentStateId);
		}
	}
}
