// Stand-in for HutongGames PlayMaker (PlayMaker.dll): the built-in actions that scenes' graphs run besides the
// game's own custom actions (PlayMaker/Custom): SendMessage calls a script's method on a GameObject, as the
// tutorial's graph calls TutorialScript's steps.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FunctionCall
    {
        public string FunctionName = "";
    }
}

namespace HutongGames.PlayMaker.Actions
{
    public class SendMessage : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FunctionCall functionCall;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
                go.SendMessage(functionCall.FunctionName);
            Finish();
        }
    }
}
