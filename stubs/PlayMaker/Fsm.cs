// Stand-in for HutongGames PlayMaker (PlayMaker.dll): a plain finite state machine whose states run FsmStateActions.
// A state's actions get OnEnter on entry, OnUpdate each frame until they Finish(), OnExit on leaving; when all
// have finished the FSM sends itself "FINISHED". Event(name) follows the active state's transition of that name.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; set; }
        public bool Finished { get; set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        public void Finish() { Finished = true; }
    }

    public class FsmEvent
    {
        public string Name { get; private set; }
        public FsmEvent(string name) { Name = name; }
    }

    public class FsmTransition
    {
        public string EventName { get; set; }
        public string ToState { get; set; }
    }

    public class FsmState
    {
        public string Name { get; set; }
        public FsmStateAction[] Actions { get; set; }
        public FsmTransition[] Transitions { get; set; }
        public FsmState() { Name = ""; Actions = new FsmStateAction[0]; Transitions = new FsmTransition[0]; }
    }

    public class Fsm
    {
        bool finishedSent;

        public MonoBehaviour Owner { get; set; }
        public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
        public FsmVariables Variables { get; set; }
        public FsmState[] States { get; set; }
        public string StartState { get; set; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState != null ? ActiveState.Name : null; } }
        public FsmTransition LastTransition { get; private set; }
        public string LastEventName { get; private set; }

        public Fsm() { Variables = new FsmVariables(); States = new FsmState[0]; }

        public FsmState GetState(string stateName)
        {
            foreach (FsmState s in States)
                if (s.Name == stateName) return s;
            return null;
        }

        public void Start() { if (StartState != null) SwitchState(GetState(StartState)); }

        public void Event(FsmEvent fsmEvent) { Event(fsmEvent.Name); }

        public void Event(string fsmEventName)
        {
            LastEventName = fsmEventName;
            if (ActiveState == null) return;
            foreach (FsmTransition t in ActiveState.Transitions)
            {
                if (t.EventName != fsmEventName) continue;
                LastTransition = t;
                SwitchState(GetState(t.ToState));
                return;
            }
        }

        // An ownerDefault left null (a new action whose field the editor would fill) means the owner.
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
        }

        internal void SwitchState(FsmState toState)
        {
            if (ActiveState != null)
                foreach (FsmStateAction a in ActiveState.Actions) a.OnExit();
            ActiveState = toState;
            finishedSent = false;
            if (toState == null) return;
            foreach (FsmStateAction a in toState.Actions)
            {
                a.Fsm = this;
                a.Finished = false;
            }
            foreach (FsmStateAction a in toState.Actions)
            {
                a.OnEnter();
                if (ActiveState != toState) return;
            }
            CheckFinished();
        }

        public void Update()
        {
            FsmState state = ActiveState;
            if (state == null) return;
            foreach (FsmStateAction a in state.Actions)
            {
                if (!a.Finished) a.OnUpdate();
                if (ActiveState != state) return;
            }
            CheckFinished();
        }

        void CheckFinished()
        {
            if (finishedSent) return;
            foreach (FsmStateAction a in ActiveState.Actions)
                if (!a.Finished) return;
            finishedSent = true;
            Event("FINISHED");
        }
    }
}
