/*
 * On state entry this action looks up a navigation mesh layer index by name through
 * NavMesh.GetNavMeshLayerFromName, writes it to the chosen int variable, and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
[ActionCategory("Custom.GameMechanics")]
[Tooltip("Get NavMeshLayer from name, and stores it into variable.")]
public class GetNavMeshLayerFromName : FsmStateAction {
    [Tooltip("NavMeshLayer name")]
    [RequiredField]
    public FsmString name;
    [RequiredField]
    [UIHint(UIHint.Variable)]
    public FsmInt storeValue;

    public override void Reset() {
        name = string.Empty;
        storeValue = null;
    }

    public override void OnEnter() {
        storeValue.Value = NavMesh.GetNavMeshLayerFromName(name.Value);
        Finish();
    }
}
}
