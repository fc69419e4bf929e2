/*
 * Shows a tutorial popup once for each tutorial id and keeps its state running until the popup's
 * continue button is clicked. If the tutorial is already marked as passed, the action finishes
 * straight away.
 */
using Obravel.Operations.Unity3d;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GUI")]
[Tooltip("Shows tutorial popup.")]
public class ShowTutorialPicture : FsmStateAction {
    [RequiredField]
    [UIHint(UIHint.FsmString)]
    public FsmString caption;
    [RequiredField]
    [UIHint(UIHint.FsmString)]
    public FsmString details;
    [RequiredField]
    [UIHint(UIHint.FsmString)]
    public FsmString pictureName;
    [RequiredField]
    [UIHint(UIHint.FsmInt)]
    public FsmInt tutorial;

    public override void Reset() {
        caption = null;
        details = null;
        pictureName = null;
        tutorial = -1;
    }

    public override void OnEnter() {
        // The value -1, which is the Reset default, skips the passed check, so that popup always
        // shows. It is still cast and passed to MarkTutorialPassed.
        if (tutorial.Value == -1 || !TutorialScroll.IsTutorialPassed((ScrollTutorials)tutorial.Value)) {
            TutorialScroll.MarkTutorialPassed((ScrollTutorials)tutorial.Value);
            // Caption and details are prefixed with "Tutorial:" before they reach ShowTutorial.
            UIManager.ShowTutorial("Tutorial:" + caption.Value, "Tutorial:" + details.Value, pictureName.Value,
                new OnContinueButtonClicked(OnContinueScrollButton));
        }
        else {
            Finish();
        }
    }

    /// <summary>
    /// This is the continue-button callback. When the popup was shown, this is the only place the
    /// action finishes.
    /// </summary>
    private void OnContinueScrollButton() {
        Finish();
    }
}
}
