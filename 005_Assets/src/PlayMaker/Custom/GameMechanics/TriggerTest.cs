/*
 * Waits until a target object is inside a trigger. On entry it adds a TriggerTester component to
 * the owner object and sets its target. It then checks IsInside every frame and finishes when that
 * is true, and it destroys the component when the state exits.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Tests if object is in trigger (action will be finished if target object is inside).")]
public class TriggerTest : FsmStateAction {
    [RequiredField]
    [CheckForComponent(typeof(Collider))]
    [Tooltip("Game Object with Collider component.")]
    public FsmOwnerDefault triggerTester;
    [RequiredField]
    [Tooltip("Target object to test in trigger.")]
    public FsmGameObject target;

    private TriggerTester tester;

    public override void Reset() {
        triggerTester = null;
        target = null;
    }

    public override void OnEnter() {
        // If no owner object resolves, tester stays null and the action does not finish by itself.
        tester = null;
        var obj = Fsm.GetOwnerDefaultTarget(triggerTester);
        if (obj != null) {
            // A new TriggerTester is added on every state entry. OnExit destroys it, so repeated
            // entries do not leave extra components behind.
            tester = obj.AddComponent<TriggerTester>();
            tester.Target = target.Value;
        }
    }

    public override void OnUpdate() {
        if (tester != null && tester.IsInside()) {
            Finish();
        }
    }

    public override void OnExit() {
        if (tester != null) {
            UnityEngine.Object.Destroy(tester);
        }
    }
}
}
