/*
 * On state entry this action passes a navigation layer name and an allow flag to Hero.AllowLayer,
 * then finishes. After Reset, allow defaults to true.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Allow/deny nav mesh layer for the Party (Hero and buddies).")]
public class NavMeshLayerForParty : FsmStateAction {
    [RequiredField]
    [Tooltip("Name of navigation layer.")]
    public FsmString layer;
    [Tooltip("Allow or deny walking on layer.")]
    public bool allow;

    public override void Reset() {
        layer = null;
        allow = true;
    }

    public override void OnEnter() {
        Hero.AllowLayer(layer.Value, allow); 
        Finish();
    }
}
}
