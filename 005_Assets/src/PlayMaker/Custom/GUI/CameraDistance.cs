/*
 * On state entry this action asks the main camera's CameraFollowTargets component to move to a new
 * distance, optionally without a transition, and then finishes at once. A camera without that
 * component is left unchanged.
 */
using Obravel.Operations.Unity3d;

namespace HutongGames.PlayMaker.Actions {
[Tooltip("Set camera distance.")]
[ActionCategory("Custom.GUI")]
public class CameraDistance : FsmStateAction {
    [RequiredField]
    [Tooltip("Coefficient (multiplier) of normal distance. (higher number - further camera)")]
    public FsmFloat multiplier;
    [Tooltip("Check to set camera without transition.")]
    public bool immediately;

    public override void Reset() {
        multiplier = 1.0f;
        immediately = false;
    }

    public override void OnEnter() {
        var camFollow = UnityEngine.Camera.main.GetComponent<CameraFollowTargets>();
        if (camFollow != null) {
            // The base distance is 1.3, so a multiplier of 2 gives 2.6, and the Reset default of 1
            // gives 1.3.
            camFollow.MoveCameraToDistance(1.3f * multiplier.Value, immediately);
        }
        Finish();
    }
}
}
