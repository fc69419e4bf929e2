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

    // Runs one action as the active state (what a scene's state would do): OnEnter now, then OnUpdate each frame
    // until it calls Finish(). Its fields are used as set (Reset is the editor's "new action" call, not made here).
    public void RunAction(FsmStateAction action)
    {
        Fsm.SwitchState(new FsmState { Name = action.GetType().Name, Actions = new[] { action } });
    }
}
