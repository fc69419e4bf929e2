/*
 * On state entry this action casts the unit variable to BaseUnit, calls ForcePosition with the
 * target object's transform, and finishes at once.
 */
using UnityEngine;
using Common.Types;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Set move position for unit (BaseUnit).")]
public class UnitMoveTo: FsmStateAction {
    [RequiredField]
    [Tooltip("BaseUnit")]
    [ObjectType(typeof(BaseUnit))]
    public FsmObject unit;
    [RequiredField]
    public FsmGameObject target;

    public override void Reset() {
        unit = null;
        target = null;
    }

    public override void OnEnter() {
        ((BaseUnit)unit.Value).ForcePosition(target.Value.transform);
        Finish();
    }
}
}
