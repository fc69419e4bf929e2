/*
 * Switches both the DialogTrigger component and the collider on the target object on or off
 * together, following the active flag, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Shows arrow to target.")]
	public class ActivateDialogTrigger : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(DialogTrigger))]
		[Tooltip("Game Object with DialogTrigger component.")]
		public FsmOwnerDefault dialogTrigger;
		public FsmBool active;

		public override void OnEnter()
		{
			UnityEngine.GameObject go = this.Fsm.GetOwnerDefaultTarget(this.dialogTrigger);
			
			// When the owner target resolves to null, nothing is toggled, but the action still
			// finishes.
			if (go != null)
			{
				DialogTrigger trigger = go.GetComponent<DialogTrigger>();
	
				trigger.enabled = this.active.Value;
				go.GetComponent<Collider>().enabled = this.active.Value;
			}
			
			Finish();
		}
	}
}
