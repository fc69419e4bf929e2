// Stand-in for HutongGames PlayMaker (PlayMaker.dll): PlayMakerFSM, the component that owns and runs an Fsm.
using HutongGames.PlayMaker;
using UnityEngine;

[StandIn]
public class PlayMakerFSM : MonoBehaviour
{
    readonly Fsm fsm = new Fsm();

    public Fsm Fsm { get { fsm.Owner = this; return fsm; } }
    public FsmVariables FsmVariables { get { return Fsm.Variables; } }

    void Start() { Fsm.Start(); }
    void Update() { Fsm.Update(); }
}
