// Stand-in for HutongGames PlayMaker (PlayMaker.dll): PlayMakerFSM, the component that owns and runs an Fsm.
// A running graph (its state's actions not all finished, e.g. a dialog between two phrases) keeps the host busy.
using HutongGames.PlayMaker;
using UnityEngine;

[StandIn]
public class PlayMakerFSM : MonoBehaviour
{
    readonly Fsm fsm = new Fsm();

    static PlayMakerFSM()
    {
        Host.Busy += () =>
        {
            foreach (PlayMakerFSM f in FindObjectsOfType(typeof(PlayMakerFSM)))
                if (f.enabled && f.fsm.ActiveState != null && System.Array.Exists(f.fsm.ActiveState.Actions, a => !a.Finished)) return true;
            return false;
        };
    }

    public Fsm Fsm { get { fsm.Owner = this; return fsm; } }
    public FsmVariables FsmVariables { get { return Fsm.Variables; } }

    void Start() { Fsm.Start(); }
    void Update() { Fsm.Update(); }
}
