/*
 * On state entry this action calls ForceCurrentPosition on the BaseUnit held in the unit variable,
 * then finishes at once.
 */
using UnityEngine;
using Common.Types;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Stops unit (BaseUnit).")]
public class UnitStop : FsmStateAction {
    [ObjectType(typeof(BaseUnit))]
    [RequiredField]
    [Tooltip("BaseUnit")]
    public FsmObject unit;

    public override void Reset() {
        unit = null;
    }

    public override void OnEnter() {
        ((BaseUnit) unit.Value).ForceCurrentPosition();
        Finish();
    }
}
}
