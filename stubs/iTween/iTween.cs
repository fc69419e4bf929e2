// Stand-in for iTween (classic, Bob Berkebile): each tween is an iTween component on its target that moves it
// linearly (ease types are not applied) over "time" (or distance / "speed") after "delay" of game time, ends exactly
// on the end value, then sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" or the target.
using System;
using System.Collections;
using UnityEngine;

[StandIn]
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    // The game's copy adds _TintColor (particle shaders).
    public enum NamedValueColor { _Color, _SpecColor, _Emission, _ReflectColor, _TintColor }

    public string type, method;
    public float time, delay;
    Hashtable args;
    float elapsed;
    bool isLocal;
    Space space = Space.Self;
    Vector3 from, to, applied;
    Vector3[] path;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, "look", "to"); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", "fade"); }

    // No camera picture to fade.
    public static void CameraFadeTo(float amount, float time) { }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    // Stops the tweens whose type+method starts with type ("move" stops MoveTo and MoveBy).
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.GetComponents<iTween>())
            if ((t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null || args == null) return;
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A new tween replaces a running one of the same kind (iTween's conflict check).
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.args != null && old.delay <= 0f && old.type == type && old.method == method) old.Dispose();
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.args = clean;
        tween.delay = GetFloat(clean, "delay", 0f);
        tween.time = GetFloat(clean, "time", 1f);
        tween.isLocal = clean["islocal"] is bool && (bool)clean["islocal"];
        if (clean["space"] is Space) tween.space = (Space)clean["space"];
        tween.Setup();
    }

    static float GetFloat(Hashtable args, string key, float fallback)
    {
        object v = args[key];
        return v == null ? fallback : Convert.ToSingle(v);
    }

    // Vector from "key" (a Vector3 or a Transform's position/angles/scale), then "x"/"y"/"z" over start.
    Vector3 GetVector(string key, Vector3 start, Func<Transform, Vector3> ofTransform)
    {
        Vector3 v = start;
        object o = args[key];
        if (o is Vector3) v = (Vector3)o;
        else if (o is Transform) v = ofTransform((Transform)o);
        if (args.ContainsKey("x")) v.x = GetFloat(args, "x", 0f);
        if (args.ContainsKey("y")) v.y = GetFloat(args, "y", 0f);
        if (args.ContainsKey("z")) v.z = GetFloat(args, "z", 0f);
        return v;
    }

    void Setup()
    {
        Transform t = transform;
        float distance = 0f;
        if (type == "move" && method == "to")
        {
            from = isLocal ? t.localPosition : t.position;
            if (args["path"] is Vector3[] || args["path"] is Transform[])
            {
                path = args["path"] as Vector3[];
                if (path == null) path = Array.ConvertAll((Transform[])args["path"], p => p.position);
                // The path starts at the object unless "movetopath" (default true) asks to move to its first point.
                if (!(args["movetopath"] is bool && !(bool)args["movetopath"]) || path.Length == 0)
                {
                    Vector3[] p = new Vector3[path.Length + 1];
                    p[0] = from;
                    path.CopyTo(p, 1);
                    path = p;
                }
                for (int i = 1; i < path.Length; i++) distance += Vector3.Distance(path[i - 1], path[i]);
                to = path[path.Length - 1];
            }
            else
            {
                to = GetVector("position", from, p => isLocal ? p.localPosition : p.position);
                distance = Vector3.Distance(from, to);
            }
        }
        else if (type == "move")
        {
            to = GetVector("amount", Vector3.zero, p => p.position);
            distance = to.magnitude;
        }
        else if (type == "rotate" && method == "to")
        {
            from = isLocal ? t.localEulerAngles : t.eulerAngles;
            to = GetVector("rotation", from, p => isLocal ? p.localEulerAngles : p.eulerAngles);
            // Turn the short way round.
            to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
            distance = Vector3.Distance(from, to);
        }
        else if (type == "rotate")
        {
            // Amounts are whole turns.
            to = GetVector("amount", Vector3.zero, p => p.eulerAngles) * 360f;
            distance = to.magnitude;
        }
        else if (type == "scale")
        {
            from = t.localScale;
            to = GetVector("scale", from, p => p.localScale);
            distance = Vector3.Distance(from, to);
        }
        if (args.ContainsKey("speed"))
        {
            float speed = GetFloat(args, "speed", 0f);
            time = speed > 0f ? distance / speed : 0f;
        }
    }

    void Update()
    {
        if (args == null) return;
        float dt = Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        elapsed += dt;
        float f = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(f);
        if (f >= 1f) Complete();
    }

    void Apply(float f)
    {
        Transform t = transform;
        if (type == "move" && method == "to")
        {
            Vector3 p = path != null ? PathPoint(f) : Vector3.Lerp(from, to, f);
            if (isLocal) t.localPosition = p; else t.position = p;
        }
        else if (type == "move" || (type == "rotate" && method == "by"))
        {
            // "By" tweens add the part of the amount due since the last frame.
            Vector3 now = to * f, delta = now - applied;
            applied = now;
            if (type == "move") t.Translate(delta, space); else t.Rotate(delta, space);
        }
        else if (type == "rotate")
        {
            Vector3 e = Vector3.Lerp(from, to, f);
            if (isLocal) t.localEulerAngles = e; else t.eulerAngles = e;
        }
        else if (type == "scale") t.localScale = Vector3.Lerp(from, to, f);
        else if (type == "look" && f >= 1f) LookAtTarget();
        else if (type == "color" && f >= 1f) Fade();
    }

    Vector3 PathPoint(float f)
    {
        float total = 0f;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = total * f;
        for (int i = 1; i < path.Length; i++)
        {
            float d = Vector3.Distance(path[i - 1], path[i]);
            if (left <= d && d > 0f) return Vector3.Lerp(path[i - 1], path[i], left / d);
            left -= d;
        }
        return path[path.Length - 1];
    }

    void LookAtTarget()
    {
        Transform t = transform;
        Vector3 start = t.eulerAngles;
        object target = args["looktarget"];
        if (target is Transform) t.LookAt((Transform)target);
        else if (target is Vector3) t.LookAt((Vector3)target);
        else return;
        // "axis" keeps the turn to one axis.
        string axis = args["axis"] as string;
        if (string.IsNullOrEmpty(axis)) return;
        Vector3 e = t.eulerAngles;
        t.eulerAngles = new Vector3(axis == "x" ? e.x : start.x, axis == "y" ? e.y : start.y, axis == "z" ? e.z : start.z);
    }

    // Sets the alpha of the named colour ("namedcolorvalue", default _Color) on the renderers' materials.
    void Fade()
    {
        float alpha = GetFloat(args, "alpha", GetFloat(args, "amount", 0f));
        string name = args["namedcolorvalue"] != null ? args["namedcolorvalue"].ToString() : "_Color";
        bool children = !(args["includechildren"] is bool) || (bool)args["includechildren"];
        Renderer[] renderers = children ? GetComponentsInChildren<Renderer>(true) : GetComponents<Renderer>();
        foreach (Renderer r in renderers)
        {
            Material m = r.material;
            if (m == null || !m.HasProperty(name)) continue;
            Color c = m.GetColor(name);
            c.a = alpha;
            m.SetColor(name, c);
        }
    }

    void Complete()
    {
        object callback = args["oncomplete"];
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        object param = args["oncompleteparams"];
        Dispose();
        if (callback is string && receiver != null)
        {
            if (param != null) receiver.SendMessage((string)callback, param, SendMessageOptions.DontRequireReceiver);
            else receiver.SendMessage((string)callback, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Dispose()
    {
        args = null;
        Destroy(this);
    }
}
