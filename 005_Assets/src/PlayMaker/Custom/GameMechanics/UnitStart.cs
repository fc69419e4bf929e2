/*
 * On state entry this action calls ForcePositionStop on the BaseUnit held in the unit variable,
 * then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[Tooltip("Makes unit (BaseUnit) active again. (cancels UnitStop action)")]
[ActionCategory("Custom.GameMechanics")]
public class UnitStart : FsmStateAction {
    [RequiredField]
    [Tooltip("BaseUnit")]
    [ObjectType(typeof(BaseUnit))]
    public FsmObject unit;

    public override void Reset() {
        unit = null;
    }

    public override void OnEnter() {
        ((BaseUnit) unit.Value).ForcePositionStop();
        Finish();
    }
}
}
