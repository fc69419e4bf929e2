namespace FiniteStateMachineList
{
	/// <summary>One action a state runs on entry, every frame, or on exit.</summary>
	public abstract class StateAction
	{
		public abstract void Perform();
	}

	/// <summary>A state action that calls a delegate.</summary>
	public class DelegateAction : StateAction
	{
		private readonly StateActionDelegate _action;

		public DelegateAction(StateActionDelegate action)
		{
			_action = action;
		}

		public override void Perform()
		{
			if (_action != null)
			{
				_action();
			}
		}
	}

	public delegate void UpdateStateDelegate(State state);

	/// <summary>A state action that hands the state it runs in to a delegate.</summary>
	public class UpdateStateAction : StateAction
	{
		private readonly UpdateStateDelegate _action;
		private readonly State _state;

		public UpdateStateAction(State state, UpdateStateDelegate action)
		{
			_state = state;
			_action = action;
		}

		public override void Perform()
		{
			if (_action != null)
			{
				_action(_state);
			}
		}
	}
}
