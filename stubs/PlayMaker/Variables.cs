// Stand-in for HutongGames PlayMaker (PlayMaker.dll): FSM variables (a named value) and an FSM's variable store.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name { get; set; }
        protected NamedVariable() { Name = ""; }
    }

    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
        public FsmFloat() { }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    public class FsmInt : NamedVariable
    {
        public int Value { get; set; }
        public FsmInt() { }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
        public FsmBool() { }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    public class FsmString : NamedVariable
    {
        public string Value { get; set; }
        public FsmString() { Value = ""; }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    public class FsmGameObject : NamedVariable
    {
        public UnityEngine.GameObject Value { get; set; }
        public FsmGameObject() { }
    }

    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value { get; set; }
        public FsmObject() { }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    // "The owner of the FSM, or a given GameObject": the field type of actions that work on a GameObject.
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; }
        public FsmOwnerDefault() { GameObject = new FsmGameObject(); }
    }

    // The FSM's named variables; a name asked for the first time gets a new variable.
    public class FsmVariables
    {
        readonly Dictionary<string, NamedVariable> vars = new Dictionary<string, NamedVariable>();

        T Get<T>(string name) where T : NamedVariable, new()
        {
            NamedVariable v;
            if (!vars.TryGetValue(name, out v) || !(v is T))
            {
                v = new T { Name = name };
                vars[name] = v;
            }
            return (T)v;
        }

        public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }
        public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
    }
}
