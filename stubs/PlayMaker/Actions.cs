// Stand-in for HutongGames PlayMaker (PlayMaker.dll): the built-in actions that scenes' graphs run besides the
// game's own custom actions (PlayMaker/Custom): SendMessage calls a script's method on a GameObject (with a
// GameObject argument where its call's parameter type says so), as the tutorial's graph calls TutorialScript's
// steps; ActivateGameObject activates or deactivates a GameObject; GetProperty reads a script's bool property into a
// variable and BoolAllTrue sends its event when all its variables are true, as the village tutorial's graph tests
// HomeTutorialScript's steps.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FunctionCall
    {
        public string FunctionName = "";
        public string ParameterType = "None";
        public FsmGameObject GameObjectParameter = new FsmGameObject();
    }

    // A script's property that GetProperty reads (only the bool kind that graphs test here).
    public class FsmProperty
    {
        public FsmObject TargetObject = new FsmObject();
        public string PropertyName = "";
        public FsmBool BoolParameter = new FsmBool();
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

    public class GetProperty : FsmStateAction
    {
        public FsmProperty targetProperty;

        public override void OnEnter()
        {
            object target = targetProperty.TargetObject.Value;
            targetProperty.BoolParameter.Value = (bool)target.GetType().GetProperty(targetProperty.PropertyName).GetValue(target, null);
            Finish();
        }
    }

    public class BoolAllTrue : FsmStateAction
    {
        public FsmBool[] boolVariables;
        public FsmEvent sendEvent;

        public override void OnEnter()
        {
            Finish();
            foreach (FsmBool b in boolVariables)
                if (!b.Value) return;
            Fsm.Event(sendEvent);
        }
    }
}
