/*
 * On state entry this action points the main camera's CameraFollowTargets component at a target's
 * transform, optionally without a transition, and then finishes at once.
 */
using Obravel.Operations.Unity3d;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GUI")]
[Tooltip("Set target for camera to follow.")]
public class CameraTarget : FsmStateAction {
    [RequiredField]
    public FsmGameObject target;
    [Tooltip("Check to set camera without transition.")]
    public bool immediately;

    public override void Reset() {
        target = null;
        immediately = false;
    }

    public override void OnEnter() {
        var camFollow = UnityEngine.Camera.main.GetComponent<CameraFollowTargets>();
        // Nothing is changed if the component is missing or the target variable holds no object,
        // and the action still finishes.
        if (camFollow != null && target.Value != null) {
            camFollow.SetTarget(target.Value.transform, immediately);
        }
        Finish();
    }
}
}
