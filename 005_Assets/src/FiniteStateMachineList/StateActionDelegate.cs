/*
 * Parameterless callback types, where one performs an action and the other returns a boolean
 * condition.
 */
namespace FiniteStateMachineList
{
	public delegate void StateActionDelegate();
	public delegate bool ConditionDelegate();
}
