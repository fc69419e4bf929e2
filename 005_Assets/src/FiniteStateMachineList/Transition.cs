using System.Collections.Generic;

namespace FiniteStateMachineList
{
	/// <summary>A move to a target state, taken when all its conditions hold.</summary>
	public class Transition
	{
		public TransitionID Id { get; private set; }
		public State Target { get; private set; }

		protected readonly List<Condition> conditions = new List<Condition>();
		protected readonly List<StateAction> actions = new List<StateAction>();
		protected readonly List<EventID> events = new List<EventID>();

		protected Transition(State target, TransitionID id)
		{
			Target = target;
			Id = id;
		}

		public static Transition ToState(State target, TransitionID id)
		{
			return new Transition(target, id);
		}

		public Transition WithCondition(Condition condition)
		{
			if (condition != null)
			{
				conditions.Add(condition);
			}
			return this;
		}

		public Transition And(Condition condition)
		{
			return WithCondition(condition);
		}

		public Transition WithActions(params StateAction[] transitionActions)
		{
			if (transitionActions != null)
			{
				actions.AddRange(transitionActions);
			}
			return this;
		}

		/// <summary>Events this transition waits for (event transitions only).</summary>
		public IList<EventID> Events
		{
			get { return events; }
		}

		public bool ListensTo(EventID eventId)
		{
			return events.Contains(eventId);
		}

		public bool Check()
		{
			for (int i = 0; i < conditions.Count; i++)
			{
				if (!conditions[i].Test())
				{
					return false;
				}
			}
			return true;
		}

		internal void RunActions()
		{
			for (int i = 0; i < actions.Count; i++)
			{
				actions[i].Perform();
			}
		}
	}

	/// <summary>A transition the state machine takes when one of its events is pushed.</summary>
	public class TransitionEvent : Transition
	{
		protected TransitionEvent(State target, TransitionID id) : base(target, id)
		{
		}

		public static new TransitionEvent ToState(State target, TransitionID id)
		{
			return new TransitionEvent(target, id);
		}

		public static Transition ToStateOnEvents(State target, TransitionID id, params EventID[] eventIds)
		{
			return ToState(target, id).OnEvents(eventIds);
		}

		public TransitionEvent OnEvents(params EventID[] eventIds)
		{
			if (eventIds != null)
			{
				events.AddRange(eventIds);
			}
			return this;
		}
	}
}
