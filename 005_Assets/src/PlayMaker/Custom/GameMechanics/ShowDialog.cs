/*
 * Builds a Dialog2 from a DialogLibrary component using a key, starts it, and keeps the state
 * running until the dialog reports that it is finished. OnEnter creates and starts the dialog, and
 * OnUpdate checks IsFinished every frame.
 */
using System;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Shows Dialog, phrases taken from Dialog Library.")]
public class ShowDialog : FsmStateAction {
    [RequiredField]
    [Tooltip("Game Object with DialogLibrary component.")]
    [CheckForComponent(typeof(DialogLibrary))]
    public FsmOwnerDefault dialogLibrary;
    [RequiredField]
    [Tooltip("Dialog will initialize from library using this key.")]
    public FsmString libraryKey;

    private Dialog2 dialog;

    public override void Reset() {
        dialogLibrary = null;
        libraryKey = null;
    }

    public override void OnEnter() {
        // This is cleared first so a dialog from an earlier entry is never polled. If the owner
        // object or its DialogLibrary is missing, dialog stays null and the action does not finish
        // by itself.
        dialog = null;
        var obj = Fsm.GetOwnerDefaultTarget(dialogLibrary);
        if (obj != null) {
            var lib = obj.GetComponent<DialogLibrary>();
            if (lib != null) {
                dialog = new Dialog2(lib, false);
                lib.InitDialog(dialog, libraryKey.Value);
                dialog.Start();
            }
        }
    }

    public override void OnUpdate() {
        if (dialog != null && dialog.IsFinished) {
            Finish();
        }
    }
}
}
