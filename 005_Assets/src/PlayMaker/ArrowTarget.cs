/*
 * Points PathShower at the target object's transform and shows the arrow, then finishes in the
 * same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Shows arrow to target.")]
	public class ArrowTarget : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(PathShower))]
		[Tooltip("Game Object with PathShower component.")]
		public FsmOwnerDefault pathShower;

		[RequiredField]
		public FsmGameObject target;

		public override void Reset()
		{
			target = null;
			pathShower = null;
		}

		public override void OnEnter()
		{
			var animator = Fsm.GetOwnerDefaultTarget(pathShower);
			// The resolved object serves only as a null check, since Target and ShowArrow are used
			// through the PathShower type rather than the found object.
			if (animator != null)
			{
				PathShower.Target = target.Value.transform;
				PathShower.ShowArrow();
			}
			Finish();
		}
	}
}
