// Stand-in for Unity's UnityEngine engine (no window): the player loop that Unity would be. It keeps the scene
// table and the objects, sends Unity's messages (found by name), runs coroutines, invokes and deferred
// destroys, loads scenes (wiring the fields a scene would have set), clones objects for Instantiate, and
// reads player taps, and what the game server sends by itself (`server ...`), as text lines (Execute/Run).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float TimeStep = 1f / 30f;
        public static bool QuitRequested;
        public static string CurrentScene { get; private set; }
        public static event Action BeforeFrame;
        // Other stand-ins report outstanding work (e.g. a network answer not yet delivered).
        public static event Func<bool> Busy;

        static string dataPathOverride;
        public static string PersistentDataPathOverride
        {
            get { return dataPathOverride; }
            set { dataPathOverride = value; PlayerPrefs.Forget(); }
        }

        class PendingDestroy { public Object obj; public double due; }
        class PendingInvoke { public MonoBehaviour owner; public string name; public double due; public float repeat; public bool cancelled; }

        static readonly List<KeyValuePair<string, Type[][]>> scenes = new List<KeyValuePair<string, Type[][]>>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly HashSet<GameObject> placeholders = new HashSet<GameObject>();
        static string pendingLoad;
        static AsyncOperation pendingLoadOp;
        static int suspend;
        static bool inEndOfFrame;

        // ---------- scene table and loading ----------

        // Each root is a script type (an object carrying it) or a Type[] (one object carrying all of them, named after the first).
        public static void RegisterScene(string name, params object[] roots)
        {
            int i = SceneIndex(name);
            var objectsOfScene = new List<Type[]>();
            foreach (object root in roots ?? new object[0]) objectsOfScene.Add(root as Type[] ?? new[] { root as Type });
            var entry = new KeyValuePair<string, Type[][]>(name, objectsOfScene.ToArray());
            if (i >= 0) scenes[i] = entry; else scenes.Add(entry);
        }
        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == name) return i;
            return -1;
        }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : "#" + index; }

        internal static void QueueLoad(string name, AsyncOperation op)
        {
            if (SceneIndex(name) < 0) { Debug.LogError("Scene '" + name + "' is not in the scene table"); if (op != null) op.done = true; return; }
            pendingLoad = name;
            pendingLoadOp = op;
        }

        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' is not in the scene table"); return; }
            foreach (GameObject g in SceneObjects())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            CurrentScene = name;
            Time.levelStartTime = Time.gameTime;
            List<GameObject> roots = new List<GameObject>();
            suspend++;
            try
            {
                bool hasCamera = false;
                foreach (Type[] types in scenes[index].Value)
                {
                    GameObject g = null;
                    foreach (Type t in types)
                    {
                        if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Scene '" + name + "': " + t + " is not a component type"); continue; }
                        if (typeof(Camera).IsAssignableFrom(t)) hasCamera = true;
                        if (g == null) { g = new GameObject(t.Name); roots.Add(g); }
                        AddComponent(g, t);
                    }
                }
                if (!hasCamera)
                {
                    GameObject cam = new GameObject("Main Camera");
                    cam.tag = "MainCamera";
                    AddComponent(cam, typeof(Camera));
                    roots.Add(cam);
                }
                foreach (GameObject g in roots) Wire(g, roots);
            }
            finally { suspend--; }
            foreach (GameObject g in roots) if (!g.destroyed && g.activeInHierarchy) Activate(g);
            SendToAll("OnLevelWasLoaded", index);
        }

        // ---------- the frame ----------

        public static void Frame()
        {
            if (BeforeFrame != null)
                foreach (Action a in BeforeFrame.GetInvocationList())
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
            Input.BeginFrame();
            RunStarts();
            Each("FixedUpdate");
            Physics.StepTriggers();
            Each("Update");
            RunCoroutines(false);
            RunInvokes();
            Each("LateUpdate");
            inEndOfFrame = true;
            try { RunCoroutines(true); } finally { inEndOfFrame = false; }
            RunDestroys();
            Input.EndFrame();
            if (pendingLoad != null)
            {
                string name = pendingLoad; AsyncOperation op = pendingLoadOp;
                pendingLoad = null; pendingLoadOp = null;
                LoadScene(name);
                if (op != null) op.done = true;
            }
            Time.frames++;
            Time.gameTime += TimeStep * Time.timeScale;
            Time.realTime += TimeStep;
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Wait(float seconds)
        {
            double end = Time.gameTime + seconds;
            int guard = 0;
            while (Time.gameTime < end - 1e-6 && !QuitRequested)
            {
                Frame();
                if (Time.timeScale == 0f && ++guard > (int)(seconds / TimeStep) + 1) break;
            }
        }

        public static bool IsIdle
        {
            get
            {
                if (pendingLoad != null || destroys.Exists(d => d.obj) || coroutines.Exists(c => !c.done)) return false;
                if (invokes.Exists(i => !i.cancelled)) return false;
                if (pendingStart.Exists(c => !c.destroyed && !c.started && c.IsEnabled && c.go.activeInHierarchy)) return false;
                if (Busy != null)
                    foreach (Func<bool> f in Busy.GetInvocationList())
                        try { if (f()) return false; } catch (Exception e) { Debug.LogException(e); }
                return true;
            }
        }

        public static void RunUntilIdle(int maxFrames = 9000)   // at most five minutes of game time (the first-run tutorial takes about 100 s)
        {
            for (int i = 0; i < maxFrames && !QuitRequested && !IsIdle; i++) Frame();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Component[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in batch)
                {
                    if (c.destroyed || c.started || !c.IsEnabled || c.go == null || !c.go.activeInHierarchy) continue;
                    c.started = true;
                    CallMessage(c, "Start");
                }
            }
        }

        static void Each(string message)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed || !c.started || !c.IsEnabled || !g.activeInHierarchy) continue;
                    CallMessage(c, message);
                }
            }
        }

        // ---------- objects and lifecycle ----------

        internal static void Register(GameObject g) { objects.Add(g); }

        static bool RootIsAsset(GameObject g)
        {
            Transform t = g.transform;
            while (t.parentTf != null) t = t.parentTf;
            return t.go.isAsset;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in objects) if (!g.destroyed && !RootIsAsset(g)) r.Add(g);
            return r;
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) { r.Add(g); continue; }
                foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g == null || g.destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: cannot add " + (type == null ? "null" : type.Name) + " to '" + g.name + "'");
                return null;
            }
            if (type == typeof(Transform)) return null;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && g.GetComponent(req) == null) AddComponent(g, req);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.go = g;
            g.components.Add(c);
            if (suspend == 0 && g.activeInHierarchy) AwakeComponent(c);
            return c;
        }

        static void AwakeComponent(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake");
            }
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c.IsEnabled && !c.enableCalled)
            {
                c.enableCalled = true;
                CallMessage(c, "OnEnable");
            }
            if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
        }

        internal static void Activate(GameObject g)
        {
            if (suspend > 0 || g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!c.destroyed) AwakeComponent(c);
            }
            foreach (Transform child in g.transform.ChildList())
                if (!child.go.destroyed && child.go.activeSelf && g.activeInHierarchy) Activate(child.go);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c.enableCalled && !c.destroyed)
                {
                    c.enableCalled = false;
                    CallMessage(c, "OnDisable");
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) StopCoroutines(mb, null);
            }
            foreach (Transform child in g.transform.ChildList())
                if (child.go.activeSelf) Deactivate(child.go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.destroyed || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                CallMessage(b, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
            else if (!b.enabled && b.enableCalled)
            {
                b.enableCalled = false;
                CallMessage(b, "OnDisable");
            }
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if (g == null && target is Component) g = ((Component)target).gameObject;
            if (g != null) g.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { obj = obj, due = Time.gameTime + Math.Max(0f, t) });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy p in destroys.ToArray())
            {
                if (Time.gameTime < p.due - 1e-6) continue;
                destroys.Remove(p);
                if (p.obj) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g != null) { DestroyGameObject(g); return; }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.enableCalled) { c.enableCalled = false; CallMessage(c, "OnDisable"); }
            if (c.awoken) CallMessage(c, "OnDestroy");
            ForgetBehaviour(c);
            c.destroyed = true;
            if (c.go != null) c.go.components.Remove(c);
        }

        static void ForgetBehaviour(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb, null);
            CancelInvoke(mb, null);
        }

        static void DestroyGameObject(GameObject g)
        {
            if (g.activeInHierarchy) Deactivate(g);
            List<GameObject> all = new List<GameObject>();
            CollectTree(g, all);
            foreach (GameObject x in all)
                foreach (Component c in x.components.ToArray())
                    if (c.awoken && !c.destroyed) { c.awoken = false; CallMessage(c, "OnDestroy"); }
            foreach (GameObject x in all)
            {
                foreach (Component c in x.components) { ForgetBehaviour(c); c.destroyed = true; }
                x.destroyed = true;
                objects.Remove(x);
                placeholders.Remove(x);
            }
            g.transform.DetachRaw();
        }

        static void CollectTree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform c in g.transform.ChildList()) CollectTree(c.go, all);
        }

        // ---------- messages ----------

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Methods of that name on the type and its bases (any visibility), most derived first, overrides once.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            HashSet<string> seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    string sig = string.Join(",", Array.ConvertAll(m.GetParameters(), p => p.ParameterType.FullName));
                    if (seen.Add(sig)) list.Add(m);
                }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        static bool TryConvert(object value, Type target, out object result)
        {
            result = value;
            if (value == null) { result = target.IsValueType ? Activator.CreateInstance(target) : null; return true; }
            if (target.IsInstanceOfType(value)) return true;
            try
            {
                if (target.IsEnum && value is string) { result = Enum.Parse(target, (string)value, true); return true; }
                if (target.IsPrimitive || target == typeof(string) || target == typeof(decimal))
                {
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        // Calls one message method on a component (0 or 1 argument), logging exceptions; a returned IEnumerator runs as a coroutine.
        static bool SendOne(Component c, string name, object value, bool hasValue)
        {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo chosen = null; object[] args = null;
            if (hasValue && value != null)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object conv;
                    if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out conv)) { chosen = m; args = new[] { conv }; break; }
                }
            if (chosen == null)
                foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { chosen = m; args = new object[0]; break; }
            if (chosen == null && (!hasValue || value == null))
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1) { chosen = m; args = new[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null }; break; }
                }
            if (chosen == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + " with argument " + value);
                return true;
            }
            Invoke(c, chosen, args);
            return true;
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            object ret;
            try { ret = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (Exception e) { Debug.LogException(e); return; }
            IEnumerator routine = ret as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            if (routine != null && mb != null) StartCoroutine(mb, routine, m.Name);
        }

        // Lifecycle messages (Awake, Start, Update...) take no parameters; other overloads are ignored.
        static void CallMessage(Component c, string name)
        {
            foreach (MethodInfo m in Methods(c.GetType(), name))
                if (m.GetParameters().Length == 0) { Invoke(c, m, new object[0]); return; }
        }

        internal static bool SendMessageTo(GameObject g, string name, object value)
        {
            if (g == null || g.destroyed || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in g.components.ToArray())
                if (!c.destroyed) any |= SendOne(c, name, value, value != null);
            return any;
        }

        // Calls a method with any number of arguments on one component (as Unity/Photon do by name). False when it has none.
        public static bool Call(Component target, string method, params object[] args)
        {
            if (!target) return false;
            args = args ?? new object[0];
            foreach (MethodInfo m in Methods(target.GetType(), method))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                object[] conv = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++) ok = TryConvert(args[i], ps[i].ParameterType, out conv[i]);
                if (!ok) continue;
                Invoke(target, m, conv);
                return true;
            }
            return false;
        }

        // Sends a message (with an optional argument) to every component of every active object; returns the number of receivers.
        public static int SendToAll(string message, object arg = null)
        {
            int n = 0;
            foreach (GameObject g in SceneObjects())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (!c.destroyed && SendOne(c, message, arg, arg != null)) n++;
            return n;
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            if (mb.go == null || !mb.go.activeInHierarchy || mb.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || ps.Length > 1) continue;
                object[] args = new object[ps.Length];
                if (ps.Length == 1 && !TryConvert(value, ps[0].ParameterType, out args[0])) continue;
                IEnumerator routine;
                try { routine = (IEnumerator)m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return new Coroutine { done = true }; }
                if (routine == null) return new Coroutine { done = true };
                return StartCoroutine(mb, routine, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return new Coroutine { done = true };
        }

        internal static void StopCoroutines(MonoBehaviour mb, object which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner != mb || co.done) continue;
                if (which == null || (which is string && co.methodName == (string)which) || ReferenceEquals(which, co.routine) || ReferenceEquals(which, co))
                    co.done = true;
            }
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.done) return;
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    SetWait(co, null);
                    return;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                SetWait(co, y);
                return;
            }
        }

        static void SetWait(Coroutine co, object y)
        {
            co.waitFor = y;
            co.resumeFrame = Time.frames + 1;
            if (y == null || y is WaitForFixedUpdate) co.waitKind = 0;
            else if (y is WaitForSeconds) { co.waitKind = 1; co.resumeTime = Time.gameTime + ((WaitForSeconds)y).seconds; }
            else if (y is WaitForEndOfFrame) { co.waitKind = 2; co.resumeFrame = inEndOfFrame ? Time.frames + 1 : Time.frames; }
            else if (y is Coroutine) co.waitKind = 3;
            else if (y.GetType().GetProperty("isDone", typeof(bool)) != null) co.waitKind = 4;
            else co.waitKind = 0;
        }

        static bool IsDone(object o)
        {
            PropertyInfo p = o.GetType().GetProperty("isDone", typeof(bool));
            try { return p == null || (bool)p.GetValue(o, null); } catch (Exception) { return true; }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                bool ready;
                switch (co.waitKind)
                {
                    case 1: ready = !endOfFrame && Time.frames >= co.resumeFrame && Time.gameTime >= co.resumeTime - 1e-6; break;
                    case 2: ready = endOfFrame && Time.frames >= co.resumeFrame; break;
                    case 3: ready = !endOfFrame && ((Coroutine)co.waitFor).done; break;
                    case 4: ready = !endOfFrame && IsDone(co.waitFor); break;
                    default: ready = !endOfFrame && Time.frames >= co.resumeFrame; break;
                }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- invokes ----------

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { owner = mb, name = name, due = Time.gameTime + Math.Max(0f, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (PendingInvoke i in invokes) if (i.owner == mb && (name == null || i.name == name)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (inv.cancelled) continue;
                if (!inv.owner) { inv.cancelled = true; continue; }
                if (Time.gameTime < inv.due - 1e-6) continue;
                if (inv.repeat >= 0f) inv.due += Math.Max(inv.repeat, 1e-4f);
                else inv.cancelled = true;
                bool found = false;
                foreach (MethodInfo m in Methods(inv.owner.GetType(), inv.name))
                    if (m.GetParameters().Length == 0) { Invoke(inv.owner, m, new object[0]); found = true; break; }
                if (!found) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---------- scene wiring, prefabs and Instantiate ----------

        internal static bool IsStandInType(Type t)
        {
            return (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal))
                || t.GetCustomAttributes(typeof(StandInAttribute), false).Length > 0;
        }
        static bool IsBaseEngineType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }
        static bool NotSerialized(FieldInfo f) { return ((int)f.Attributes & 0x80) != 0; }
        static bool Serializable(Type t) { return ((int)t.Attributes & 0x2000) != 0; }
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || NotSerialized(f)) return false;
            return f.IsPublic || f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
        }

        // Sets the fields that a scene or prefab would have set on the game scripts of this object and its children.
        static void Wire(GameObject owner, List<GameObject> scene)
        {
            foreach (Component c in owner.components.ToArray())
                for (Type t = c.GetType(); t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour) && !IsStandInType(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerialized(f)) continue;
                        object v = f.GetValue(c);
                        Type ft = f.FieldType;
                        try
                        {
                            if (typeof(Object).IsAssignableFrom(ft))
                            {
                                if ((v as Object)) continue;
                                // a field hidden from the inspector is not set in a scene file: it stays as the script leaves it
                                if (f.GetCustomAttributes(typeof(HideInInspector), true).Length > 0) continue;
                                object r = Resolve(ft, f.Name, owner, scene);
                                // a script's field is not wired to the script itself (e.g. a unit's target of its own type)
                                if (r != null && !ReferenceEquals(r, c)) f.SetValue(c, r);
                            }
                            else if (v == null) f.SetValue(c, BlankValue(ft, 0));
                        }
                        catch (Exception e) { Debug.LogException(e); }
                    }
            foreach (Transform child in owner.transform.ChildList())
                if (!placeholders.Contains(child.go)) Wire(child.go, scene);
        }

        // What Unity's serializer leaves in an unset field: "" for strings, empty arrays/lists, blank [Serializable] objects.
        static object BlankValue(Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray && ft.GetArrayRank() == 1) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (depth < 4 && ft.IsClass && !ft.IsAbstract && Serializable(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                && !typeof(Object).IsAssignableFrom(ft) && ft.Namespace != "System" && !(ft.Namespace ?? "").StartsWith("System.", StringComparison.Ordinal)
                && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(ft, true);
                foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null)
                        f.SetValue(o, BlankValue(f.FieldType, depth + 1));
                return o;
            }
            return null;
        }

        static object Resolve(Type ft, string fieldName, GameObject owner, List<GameObject> scene)
        {
            if (IsBaseEngineType(ft)) return null;
            if (scene != null)
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject root in scene) if (!root.destroyed) CollectSceneTree(root, all);
                if (ft == typeof(GameObject) || ft == typeof(Transform))
                {
                    foreach (GameObject g in all) if (g.name == fieldName) return ft == typeof(GameObject) ? (object)g : g.transform;
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    // the object named after the field first (a prefab's own labels: resultLabel, killsLabel), else the first of that type
                    foreach (GameObject g in all)
                        if (g.name == fieldName && g.GetComponent(ft) != null) return g.GetComponent(ft);
                    // an engine or widget field whose own object carries one (an EmoticonsLabel's label, a loot's trigger collider)
                    if (IsStandInType(ft) && owner.GetComponent(ft) != null) return owner.GetComponent(ft);
                    foreach (GameObject g in all)
                    {
                        Component c = g.GetComponent(ft);
                        if (c != null) return c;
                    }
                }
            }
            if (!(ft == typeof(GameObject) || ft == typeof(Transform) || IsStandInType(ft))) return null;
            // A prefab field that the prefab table names ("alertView", "langItemPrefab") holds that prefab.
            if (ft == typeof(GameObject) && prefabs.ContainsKey(fieldName)) return CreatePrefab(fieldName, null);
            if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
            {
                if (ft.IsAbstract) return null;
                GameObject child = new GameObject(fieldName);
                placeholders.Add(child);
                child.transform.SetParent(owner.transform, false);
                if (ft == typeof(GameObject)) return child;
                if (ft == typeof(Transform)) return child.transform;
                return AddComponent(child, ft);
            }
            return NewBlank(ft, fieldName);
        }

        // A blank asset (AudioClip, Material, Texture2D...); types without a parameterless constructor are made uninitialized.
        internal static Object NewBlank(Type t, string name)
        {
            if (t.IsAbstract) return null;
            Object o;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                o = (Object)Activator.CreateInstance(t, true);
            else
            {
                o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                o.instanceId = Object.NewId();
            }
            o.name = name;
            return o;
        }

        static void CollectSceneTree(GameObject g, List<GameObject> all)
        {
            if (placeholders.Contains(g)) return;
            all.Add(g);
            foreach (Transform c in g.transform.ChildList()) CollectSceneTree(c.go, all);
        }

        static Dictionary<string, Type> typesByName;
        // A type by simple name (case-sensitive) among the loaded assemblies, deriving from baseType; game types first.
        internal static Type FindTypeByName(string name, Type baseType)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                    foreach (Type t in types)
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                        Type prev;
                        if (!typesByName.TryGetValue(t.Name, out prev) || (IsStandInType(prev) && !IsStandInType(t)) || (prev.Namespace != null && t.Namespace == null && !IsStandInType(t)))
                            typesByName[t.Name] = t;
                    }
                }
            }
            Type found;
            return typesByName.TryGetValue(name, out found) && baseType.IsAssignableFrom(found) ? found : null;
        }

        // The prefab table: what a prefab asset holds when its name is not the name of its script (like the scene
        // table): the first part is the prefab's root object, each further part a child object; a part is a script
        // type or a Type[] (one object carrying all of them, named after the first). Fields of the game's script
        // types are wired to the prefab's own objects.
        // A part may also be an object[] { "childName", typeof(A), ... }: a child object of that name (the name a
        // GameObject field of the prefab's scripts is wired by); a name ending in "Prefab" is a prefab asset of its own;
        // "parent/childName" puts the child under the part of that path.
        static readonly Dictionary<string, object[]> prefabs = new Dictionary<string, object[]>();
        public static void RegisterPrefab(string name, params object[] parts)
        {
            prefabs[name] = parts ?? new object[0];
        }

        internal static GameObject CreatePrefab(string name, Type requested)
        {
            suspend++;
            try
            {
                GameObject g = new GameObject(name);
                g.isAsset = true;
                object[] parts;
                List<GameObject> own = null;
                if (prefabs.TryGetValue(name, out parts))
                {
                    own = new List<GameObject> { g };
                    for (int i = 0; i < parts.Length; i++)
                    {
                        object[] named = parts[i] as object[];
                        List<Type> types = new List<Type>();
                        if (named != null) { foreach (object t in named) if (t is Type) types.Add((Type)t); }
                        else if (parts[i] is Type[]) types.AddRange((Type[])parts[i]);
                        else types.Add((Type)parts[i]);
                        GameObject o = g;
                        if (i > 0)
                        {
                            o = new GameObject(named != null && named.Length > 0 && named[0] is string ? (string)named[0] : types[0].Name);
                            // a part named "...Prefab" is the prefab asset that field refers to, not a child: instances don't clone it
                            if (o.name.EndsWith("Prefab", StringComparison.Ordinal)) { o.isAsset = true; own.Add(o); }
                            else
                            {
                                // "parent/child": a child of the prefab's child object at that path
                                int slash = o.name.LastIndexOf('/');
                                Transform parent = slash > 0 ? g.transform.Find(o.name.Substring(0, slash)) : null;
                                // or under one of the prefab's own "...Prefab" parts (a list row's labels)
                                if (slash > 0 && parent == null) parent = own.Find(x => x.name == o.name.Substring(0, slash))?.transform;
                                if (slash > 0) o.name = o.name.Substring(slash + 1);
                                o.transform.SetParent(parent ?? g.transform, false);
                            }
                        }
                        foreach (Type t in types) AddComponent(o, t);
                    }
                    for (int i = 1; i < own.Count; i++) Wire(own[i], own);
                }
                else
                {
                    Type script = FindTypeByName(name, typeof(MonoBehaviour));
                    if (script != null && !IsStandInType(script)) AddComponent(g, script);
                }
                if (requested != null && typeof(Component).IsAssignableFrom(requested) && requested != typeof(Transform) && g.GetComponent(requested) == null && !requested.IsAbstract)
                    AddComponent(g, requested);
                Wire(g, own);
                return g;
            }
            finally { suspend--; }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject g = original as GameObject;
            Component comp = original as Component;
            if (g == null && comp == null)
            {
                Object o = original.CloneShallow();
                o.instanceId = NextId();
                o.name = original.name + "(Clone)";
                return o;
            }
            GameObject src = g ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            suspend++;
            try
            {
                root = CloneTree(src, null, map);
                foreach (KeyValuePair<Object, Object> kv in map)
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position ?? src.transform.position;
                root.transform.localRotation = rotation ?? src.transform.rotation;
                root.transform.localScale = src.transform.localScale;
            }
            finally { suspend--; }
            if (root.activeInHierarchy) Activate(root);
            if (g != null) return root;
            Object mapped;
            return map.TryGetValue(comp, out mapped) ? mapped : null;
        }

        static int NextId() { return Object.NewId(); }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.SetActiveRaw(src.activeSelf);
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.transform.parentTf = parent.transform;
                parent.transform.children.Add(dst.transform);
            }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (placeholders.Contains(src)) placeholders.Add(dst);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n;
                try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
                n.go = dst;
                dst.components.Add(n);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)n).SetEnabledRaw(b.enabled);
                map[c] = n;
            }
            foreach (Transform child in src.transform.ChildList()) CloneTree(child.go, dst, map);
            return dst;
        }

        // Game scripts get the fields Unity serializes; stand-in types get all their fields (not [NonSerialized] ones).
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool standIn = IsStandInType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || NotSerialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && !IsSerialized(f)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
                }
            }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if ((object)uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string)) return v;
            if (depth > 6) return v;
            Array a = v as Array;
            if (a != null && a.Rank == 1)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v, r = (IList)Activator.CreateInstance(t);
                foreach (object e in src) r.Add(CloneValue(e, map, depth + 1));
                return r;
            }
            if (Serializable(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.", StringComparison.Ordinal))
            {
                object copy = memberwiseClone.Invoke(v, null);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !NotSerialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        // ---------- input lines ----------

        public static bool Execute(string line, TextWriter output)
        {
            if (line == null) return false;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) return !QuitRequested;
            List<string> words = SplitLine(line);
            string cmd = words[0];
            if (cmd == "quit") return false;
            if (cmd == "wait")
            {
                float s;
                if (words.Count < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s))
                    output.WriteLine("Error: usage: wait <seconds>");
                else Wait(s);
                return !QuitRequested;
            }
            if (cmd == "screen")
            {
                PrintScreen(output);
                return !QuitRequested;
            }
            if (cmd == "key")
            {
                KeyCode k;
                if (words.Count < 2 || !Enum.TryParse(words[1], true, out k)) output.WriteLine("Error: unknown key '" + (words.Count > 1 ? words[1] : "") + "'");
                else { Input.Press(k); RunFrames(3); }
                return !QuitRequested;
            }
            if (cmd == "click" && words.Count == 2)
            {
                // a tap on an object of the world: the mouse goes down where the main camera shows it (the middle of its collider, if it has one)
                GameObject clicked = Named(words[1]);
                if (clicked == null || Camera.main == null) { output.WriteLine("Error: no active object named '" + words[1] + "' or no main camera"); return !QuitRequested; }
                Collider body = clicked.GetComponent<Collider>();
                Vector3 point = body != null ? body.bounds.center : clicked.transform.position;
                Vector3 seen = Camera.main.WorldToViewportPoint(point);
                if (seen.z < Camera.main.nearClipPlane || seen.z > Camera.main.farClipPlane)
                    output.WriteLine("Error: '" + words[1] + "' is not on the screen");   // the player cannot tap what the camera does not show
                else { Input.Click(Camera.main.WorldToScreenPoint(point)); RunFrames(3); }
                return !QuitRequested;
            }
            if (cmd == "server" && words.Count > 1)
            {
                // what the game's server sends by itself: another player's personal message (`server message <userId> <text>`),
                // its request for the client's logs (`server logs`: the user row's flag, read at the next login)
                long from;
                if (words[1] == "logs") GameServerStandIn.GameServer.AccountSyncClientLog = true;
                else if (words[1] == "message" && words.Count > 3 && long.TryParse(words[2], out from))
                    try { GameServerStandIn.GameServer.MessageFrom(from, string.Join(" ", words.GetRange(3, words.Count - 3))); }
                    catch (GameServerStandIn.OperationError e) { output.WriteLine("Error: " + e.Message); }
                else output.WriteLine("Error: expected 'server message <userId> <text>' or 'server logs'");
                RunFrames(3);
                return !QuitRequested;
            }
            if (words.Count < 2)
            {
                output.WriteLine("Error: expected '<object> <message> [argument]', 'wait <seconds>', 'screen', 'key <KeyCode>', 'click <object>', 'server ...' or 'quit'");
                return !QuitRequested;
            }
            GameObject target = Named(cmd);
            if (target == null)
            {
                output.WriteLine("Error: no active object named '" + cmd + "'");
                return !QuitRequested;
            }
            string message = words[1];
            string arg = words.Count > 2 ? string.Join(" ", words.GetRange(2, words.Count - 2)) : null;
            object value = arg == null ? null : ConvertArgument(target, message, arg);
            if (!SendMessageTo(target, message, value)) output.WriteLine("Error: '" + cmd + "' has no method '" + message + "'");
            RunFrames(3);
            return !QuitRequested;
        }

        // The object an input line names: the first active one of that name (or a path `Parent/Child`), as GameObject.Find;
        // `name#N` is the N-th active one of several of that name, in the transform tree's order (a list's N-th row as shown).
        static GameObject Named(string name)
        {
            int hash = name.LastIndexOf('#'), n;
            if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out n) || n < 1) return GameObject.Find(name);
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in SceneObjects()) if (g.transform.parent == null) CollectTree(g, all);
            List<GameObject> found = all.FindAll(g => g.activeInHierarchy && g.name == name.Substring(0, hash));
            return n <= found.Count ? found[n - 1] : null;
        }

        static List<string> SplitLine(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                if (line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    if (end < 0) end = line.Length;
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int start = i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                    words.Add(line.Substring(start, i - start));
                }
            }
            return words;
        }

        static object ConvertArgument(GameObject target, string message, string arg)
        {
            foreach (Component c in target.components)
                foreach (MethodInfo m in Methods(c.GetType(), message))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object r;
                    if (ps.Length == 1 && ps[0].ParameterType != typeof(string) && ps[0].ParameterType != typeof(object) && TryConvert(arg, ps[0].ParameterType, out r))
                        return r;
                    // an argument naming an active object gives that object, or its component of the parameter's type
                    // (e.g. `Trigger OnTriggerEnter AxeMan` is the hero's collider entering the trigger)
                    if (ps.Length == 1 && (ps[0].ParameterType == typeof(GameObject) || typeof(Component).IsAssignableFrom(ps[0].ParameterType)))
                    {
                        GameObject named = Named(arg);
                        if (named == null) continue;
                        if (ps[0].ParameterType == typeof(GameObject)) return named;
                        Component found = named.GetComponent(ps[0].ParameterType);
                        if (found == null && typeof(Collider).IsAssignableFrom(ps[0].ParameterType) && !ps[0].ParameterType.IsAbstract) found = AddComponent(named, ps[0].ParameterType);
                        if (found == null && ps[0].ParameterType == typeof(Collider)) found = AddComponent(named, typeof(BoxCollider));
                        if (found != null) return found;
                    }
                }
            return arg;
        }

        static void PrintScreen(TextWriter output)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c.destroyed || !IsNamed(c.GetType(), "UILabel")) continue;
                    object text = null;
                    PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (p != null) text = p.GetValue(c, null);
                    else
                    {
                        FieldInfo f = c.GetType().GetField("text", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f != null) text = f.GetValue(c);
                    }
                    output.WriteLine(g.name + ": " + ((text as string) ?? "").Replace("\n", " | "));
                }
            }
        }

        static bool IsNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name) return true;
            return false;
        }

        public static void Run(TextReader input, TextWriter output)
        {
            bool ended = false;
            while (!QuitRequested)
            {
                string line = input.ReadLine();
                if (line == null) { ended = true; break; }
                if (!Execute(line, output)) break;
            }
            if (ended) RunUntilIdle();
            SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            output.Flush();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            placeholders.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingLoad = null;
            pendingLoadOp = null;
            suspend = 0;
            CurrentScene = null;
            QuitRequested = false;
            Time.Reset();
            Resources.ClearCache();
            Input.Reset();
            Physics.ForgetTriggers();
            PlayerPrefs.Forget();
            Application.ResetLogCallbacks();
        }
    }
}
