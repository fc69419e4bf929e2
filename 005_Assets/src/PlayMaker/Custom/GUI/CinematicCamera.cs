/*
 * On state entry this action plays the main camera's "CameraCinematic" animation clip forward or
 * in reverse, then finishes without waiting for the clip to end.
 */
using Obravel.Operations.Unity3d;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GUI")]
[Tooltip("Shows cinematic camera animation.")]
public class CinematicCamera : FsmStateAction {
    [Tooltip("Check to show fade in animation, uncheck - fade out (reversed animation).")]
    public bool fadeIn;
    [Tooltip("Check to switch to animation end immediately.")]
    public bool immediately;

    public override void Reset() {
        fadeIn = true;
        immediately = false;
    }

    public override void OnEnter() {
        var anim = UnityEngine.Camera.main.GetComponent<UnityEngine.Animation>();
        if (anim != null) {
            if (fadeIn) {
                // Forward play starts at time 0. With immediately set, the time jumps to the clip
                // length, so the clip shows its last frame at once.
                anim["CameraCinematic"].speed = 1;
                anim["CameraCinematic"].time = 0;
                if (immediately) {
                    anim["CameraCinematic"].time = anim["CameraCinematic"].length;
                }
            }
            else {
                // Reverse play uses speed -1 from the end of the clip back toward 0. With
                // immediately set, it starts at 0 instead, which is the clip's finished state.
                anim["CameraCinematic"].speed = -1;
                anim["CameraCinematic"].time = anim["CameraCinematic"].length;
                if (immediately) {
                    anim["CameraCinematic"].time = 0;
                }
            }
            anim.Play();
        }
        Finish();
    }
}
}
