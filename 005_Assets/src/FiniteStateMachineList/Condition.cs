namespace FiniteStateMachineList
{
	/// <summary>A test a transition makes before it fires.</summary>
	public abstract class Condition
	{
		public abstract bool Test();
	}

	/// <summary>A condition that asks a delegate.</summary>
	public class DelegateCondition : Condition
	{
		private readonly ConditionDelegate _condition;

		public DelegateCondition(ConditionDelegate condition)
		{
			_condition = condition;
		}

		public override bool Test()
		{
			return _condition == null || _condition();
		}
	}
}
