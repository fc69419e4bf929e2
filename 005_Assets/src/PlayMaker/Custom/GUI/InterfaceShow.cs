/*
 * On state entry this action shows or hides the interface through UIManager.Fade, passing the show
 * flag and whether to skip the transition, and then finishes at once.
 */
using Obravel.Operations.Unity3d;

namespace HutongGames.PlayMaker.Actions {
[Tooltip("Shows/hides interface.")]
[ActionCategory("Custom.GUI")]
public class InterfaceShow : FsmStateAction {
    [Tooltip("Check to show, uncheck to hide interface.")]
    [RequiredField]
    public FsmBool show;
    [Tooltip("Check to show/hide interface without transition.")]
    public bool immediately;

    public override void Reset() {
        show = true;
        immediately = false;
    }

    public override void OnEnter() {
        UIManager.Fade(show.Value, immediately);
        Finish();
    }
}
}
