/*
 * Sets or clears one bit of the walkable mask on each listed unit's nav mesh agent when the state
 * is entered, then finishes at once; a layer index outside 0 to 31 changes nothing.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Allow/deny nav mesh layer for array of units (BaseUnit).")]
public class NavMeshLayerForUnits : FsmStateAction {
    [Tooltip("Array of BaseUnits.")]
    [ObjectType(typeof(BaseUnit))]
    [RequiredField]
    public FsmObject[] units;
    [RequiredField]
    [Tooltip("Index of navigation layer.")]
    public FsmInt layer;
    [Tooltip("Allow or deny walking on layer.")]
    public bool allow;

    public override void Reset() {
        units = new FsmObject[0];
        // The default of -1 is out of range, so OnEnter finishes without touching any agent until
        // a layer is set.
        layer = -1;
        allow = true;
    }

    public override void OnEnter() {
        int indx = layer.Value;

        if (indx < 0 || indx > 31) {
            Finish();
            return;
        }

        foreach (var obj in units) {
            NavMeshAgent agent = ((BaseUnit) obj.Value).navMeshAgent;
            if (allow) {
                // For example, layer 3 gives the mask value 8, so only bit 3 changes.
                agent.walkableMask |= 1 << (indx & 31);
            }
            else {
                agent.walkableMask &= ~(1 << (indx & 31));
            }
        }
        Finish();
    }
}
}
