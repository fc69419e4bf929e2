/*
 * Sets the enabled flag of the owner object's Collider when the state is entered. If resetOnExit
 * is checked, it writes the opposite value when the state exits. Both paths go through
 * DoEnableCollider, which resolves the owner object again each time.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.UnityObject")]
[Tooltip("Enables/disables collider.")]
public class EnableCollider : FsmStateAction {
    [RequiredField]
    [Tooltip("Game Object with Collider component.")]
    [CheckForComponent(typeof(Collider))]
    public FsmOwnerDefault collider;
    [Tooltip("Check to enable, uncheck to disable collider.")]
    [RequiredField]
    public bool enable;
    [Tooltip(
        "Resets collider when exiting this state. Useful if you want collider to be enabled only while this state is active.")]
    public bool resetOnExit;

    public override void Reset() {
        collider = null;
        enable = true;
        resetOnExit = false;
    }

    public override void OnEnter() {
        DoEnableCollider(enable);
        Finish();
    }

    public override void OnExit() {
        if (resetOnExit) {
            // This writes the inverse of enable rather than the earlier state. With enable true,
            // for example, the collider is disabled on exit whatever it was before entry.
            DoEnableCollider(!enable);
        }
    }

    /// <summary>
    /// Does nothing when the owner object cannot be resolved.
    /// </summary>
    private void DoEnableCollider(bool value) {
        var obj = Fsm.GetOwnerDefaultTarget(collider);
        if (obj != null) {
            var col = obj.GetComponent<Collider>();
            col.enabled = value;
        }
    }
}
}
