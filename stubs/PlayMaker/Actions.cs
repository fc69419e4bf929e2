// Stand-in for HutongGames PlayMaker (PlayMaker.dll): the built-in actions that scenes' graphs run besides the
// game's own custom actions (PlayMaker/Custom): SendMessage calls a script's method on a GameObject (with a
// GameObject argument where its call's parameter type says so), as the tutorial's graph calls TutorialScript's
// steps; ActivateGameObject activates or deactivates a GameObject.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FunctionCall
    {
        public string FunctionName = "";
        public string ParameterType = "None";
        public FsmGameObject GameObjectParameter = new FsmGameObject();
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
            if (go != null && functionCall.ParameterType == "GameObject")
                go.SendMessage(functionCall.FunctionName, functionCall.GameObjectParameter.Value);
            else if (go != null)
                go.SendMessage(functionCall.FunctionName);
            Finish();
        }
    }

    public class ActivateGameObject : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmBool activate = true;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null)
                go.SetActive(activate.Value);
            Finish();
        }
    }
}
