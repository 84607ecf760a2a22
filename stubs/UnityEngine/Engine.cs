// Stand-in for the Unity engine (UnityEngine): the player loop. Engine is the host's handle: Frame(dt) runs one frame
// (Start, FixedUpdate, triggers, Update, coroutines, Invokes, LateUpdate, async loads, pending Destroys), Touch/Press/Drag feed Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives every simulated script from static lists shared by all scenes: GameObjects register
    /// on creation, and each attached MonoBehaviour gets Awake and OnEnable at once if its object
    /// is active in the hierarchy, then Start on the next Frame before any FixedUpdate. Messages
    /// are found by reflection and cached per type and name; an exception inside one is logged
    /// rather than thrown, so the frame carries on. Destroy calls queue timed entries that are run
    /// near the end of each Frame, after LateUpdate, async loads and end-of-frame coroutines, and
    /// the dead entries are then pruned from the lists. Instantiate rebuilds a whole object tree
    /// and copies serializable fields by reflection, pointing references inside the copied tree at
    /// their copies before any clone is activated. Coroutines keep a stack of nested enumerators
    /// and resume in the phase matching what they last yielded.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        sealed class Inv { public MonoBehaviour mb; public string name; public float time, repeat; }
        static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>Called with (level, message) for every Debug line: level is "log", "warning" or "error".</summary>
        public static Action<string, string> LogHandler;
        /// <summary>Called after a scene switch (LoadSceneAsync done) with the new scene's name, so the host can build its content.</summary>
        public static Action<string> SceneLoaded;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        public static int ErrorCount;

        // ---------------- frame loop ----------------
        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame(dt);
            var mbs = behaviours.ToArray();
            foreach (var mb in mbs)
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
            // FixedUpdate, and the trigger pass after it, run exactly once per Frame call whatever
            // dt is; Unity instead runs FixedUpdate zero or more times per frame, in steps of
            // Time.fixedDeltaTime.
            foreach (var mb in mbs) if (Ready(mb)) Send(mb, "FixedUpdate");
            Triggers();
            StepCoroutines(1);
            foreach (var mb in mbs) if (Ready(mb)) Send(mb, "Update");
            StepCoroutines(0);
            RunInvokes();
            foreach (var mb in mbs) if (Ready(mb)) Send(mb, "LateUpdate");
            foreach (var op in operations.ToArray()) op.Step();
            operations.RemoveAll(o => o.isDone);
            StepCoroutines(2);
            ProcessDestroys(false);
            Input.EndFrame();
        }

        /// <summary>Runs frames of dt until seconds have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f) { for (float t = 0; t < seconds; t += dt) Frame(dt); }

        /// <summary>A tap at a screen point: the next frame sees the touch Began / mouse down, the frame after Ended / mouse up.</summary>
        public static void Touch(Vector2 screenPos) => Input.Queue(screenPos, screenPos, 0f);
        /// <summary>A press held for seconds (Stationary frames in between).</summary>
        public static void Press(Vector2 screenPos, float seconds) => Input.Queue(screenPos, screenPos, seconds);
        /// <summary>A drag from one screen point to another over seconds (Moved frames in between).</summary>
        public static void Drag(Vector2 from, Vector2 to, float seconds) => Input.Queue(from, to, seconds);
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }
        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void ApplicationPause(bool paused) { foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Send(mb, "OnApplicationPause", paused); }
        /// <summary>Sends OnApplicationQuit to every live script.</summary>
        public static void ApplicationQuit() { foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Send(mb, "OnApplicationQuit"); }
        /// <summary>Ends the game: OnApplicationQuit to every script, then every object is destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            QuitRequested = true;
            ApplicationQuit();
            DestroyAll();
        }
        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and drops coroutines, Invokes, loads and queued input; the scene is the first one again.</summary>
        public static void Reset()
        {
            DestroyAll();
            operations.Clear(); invokes.Clear(); coroutines.Clear(); touching.Clear();
            Input.Clear();
            SceneManagement.SceneManager.active = null;
            QuitRequested = false;
        }
        static void DestroyAll()
        {
            foreach (var g in all.ToArray()) if (!g.destroyed && g.tr._parent is null) DestroyNow(g);
            pendingDestroy.Clear();
            ProcessDestroys(false);
        }
        /// <summary>Every live scene object (roots and children).</summary>
        public static IEnumerable<GameObject> SceneObjects() { foreach (var g in all.ToArray()) if (!g.destroyed) yield return g; }

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.isActiveAndEnabled;

        // ---------------- life cycle ----------------
        internal static void Register(GameObject go) => all.Add(go);
        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); Activate(mb); }
        }
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); if (mb.destroyed || !mb.go.activeInHierarchy) return; }
            if (mb._enabled && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
        }
        internal static void Deactivate(MonoBehaviour mb, bool objectOff)
        {
            if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
            if (objectOff) StopCoroutines(mb, c => true);
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go is null || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == was) return;
            foreach (var t in Tree(go.tr))
                foreach (var c in t.go.comps.ToArray())
                    if (c is MonoBehaviour mb) { if (now) Activate(mb); else Deactivate(mb, true); }
        }
        static List<Transform> Tree(Transform root)
        {
            var list = new List<Transform> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].children);
            return list;
        }
        internal static RectTransform EnsureRect(GameObject go)
        {
            if (go.tr is RectTransform r) return r;
            var old = go.tr;
            r = new RectTransform { go = go, _parent = old._parent, children = old.children, lp = old.lp, lr = old.lr, ls = old.ls };
            if (!(old._parent is null)) old._parent.children[old._parent.children.IndexOf(old)] = r;
            foreach (var c in r.children) c._parent = r;
            go.tr = r;
            go.comps[0] = r;
            old.destroyed = true;
            return r;
        }

        // ---------------- destroy ----------------
        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));
        static void ProcessDestroys(bool everything)
        {
            if (pendingDestroy.Count > 0)
            {
                var due = pendingDestroy.Where(p => everything || p.time <= Time.time).ToList();
                pendingDestroy.RemoveAll(p => everything || p.time <= Time.time);
                foreach (var p in due) DestroyNow(p.obj);
            }
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go.tr);
                foreach (var t in tree) foreach (var c in t.go.comps.ToArray()) if (c is MonoBehaviour mb) Deactivate(mb, true);
                foreach (var t in tree) foreach (var c in t.go.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                foreach (var t in tree)
                {
                    foreach (var c in t.go.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
                    t.go.destroyed = true;
                }
                go.tr._parent?.children.Remove(go.tr);
                go.tr._parent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) { Deactivate(mb, true); if (mb.awoken) Send(mb, "OnDestroy"); Forget(mb); }
                comp.go?.comps.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void Forget(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
        }

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object orig, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(orig)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (orig is GameObject g) return CloneTree(g, parent, worldStays, pos, rot);
            if (orig is Component c) { var cg = CloneTree(c.go, parent, worldStays, pos, rot); return cg.comps[c.go.comps.IndexOf(c)]; }
            var copy = orig.ShallowCopy();
            copy.name = orig.name + "(Clone)";
            return copy;
        }
        static GameObject CloneTree(GameObject src, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var root = CopyObject(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            var t = root.tr;
            if (pos.HasValue) { t.SetParent(parent, false); t.position = pos.Value; t.rotation = rot ?? Quaternion.identity; }
            else if (parent is null || worldStays) { t.lp = src.tr.position; t.lr = src.tr.rotation; t.ls = src.tr.lossyScale; t.SetParent(parent, true); }
            else t.SetParent(parent, false);
            foreach (var x in Tree(t)) foreach (var c in x.go.comps.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
            return root;
        }
        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            map[src] = d;
            if (src.tr is RectTransform) EnsureRect(d);
            d.tr.lp = src.tr.lp; d.tr.lr = src.tr.lr; d.tr.ls = src.tr.ls;
            map[src.tr] = d.tr;
            pairs.Add((src.tr, d.tr));
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d;
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                d.comps.Add(n);
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.tr.children)
            {
                if (ch.destroyed) continue;
                var cd = CopyObject(ch.go, map, pairs);
                cd.tr._parent = d.tr;
                d.tr.children.Add(cd.tr);
            }
            return d;
        }
        static readonly HashSet<Type> baseTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] CopyableFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !baseTypes.Contains(t); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }
        static void CopyFields(object s, object d, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyableFields(s.GetType()))
            {
                var v = f.GetValue(s);
                if (CopyValue(v, f.FieldType, map, 0, out var nv)) f.SetValue(d, nv);
            }
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>Unity-like serialized copy: values as they are, objects inside the cloned tree remapped, arrays and lists copied, [Serializable] classes copied a few levels deep.</summary>
        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (CopyValue(arr.GetValue(i), arr.GetType().GetElementType(), map, depth + 1, out var e)) na.SetValue(e, i);
                result = na; return true;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var nl = (IList)Activator.CreateInstance(vt);
                var et = vt.GetGenericArguments()[0];
                foreach (var e in src) nl.Add(CopyValue(e, et, map, depth + 1, out var ne) ? ne : null);
                result = nl; return true;
            }
            // Any struct is kept by value here, whether or not it is marked [Serializable];
            // Unity's Instantiate copies only [Serializable] structs and leaves other struct
            // fields at their defaults in the clone.
            if (vt.IsValueType) return true;
            // [Serializable] classes are copied only while depth is below 4, so a more deeply
            // nested instance stays shared with the original; Unity's serializer goes down to a
            // depth of ten before it stops.
            if (depth < 4 && vt.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                var c = memberwise.Invoke(v, null);
                foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out var nv)) f.SetValue(c, nv);
                result = c; return true;
            }
            return false;
        }

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, withArg ? name + "/1" : name);
            if (methods.TryGetValue(key, out var m)) return m;
            MethodInfo best = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1).ToArray();
                best = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
                if (best != null) break;
            }
            return methods[key] = best;
        }
        /// <summary>Calls a message on a script if it has it; exceptions are logged like Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string name, object arg = null) => Invoke(mb, FindMethod(mb.GetType(), name, arg != null), arg);
        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name, arg != null);
            if (m == null) { Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist."); return null; }
            return Invoke(mb, m, arg);
        }
        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb) && !c.done && which(c)) c.done = true;
        }
        static int Phase(object waiting) => waiting is WaitForFixedUpdate ? 1 : waiting is WaitForEndOfFrame ? 2 : 0;
        static void StepCoroutines(int phase)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.lastFrame == Time.frameCount || Phase(c.waiting) != phase) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                Step(c);
            }
        }
        static void Step(Coroutine c)
        {
            if (Time.time < c.waitUntil) return;
            if (c.waiting is Coroutine w && !w.done) return;
            if (c.waiting is AsyncOperation op && !op.isDone) return;
            if (c.waiting is CustomYieldInstruction cy && cy.keepWaiting) return;
            c.waiting = null;
            c.lastFrame = Time.frameCount;
            while (true)
            {
                var e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var cur = e.Current;
                switch (cur)
                {
                    case null: return;
                    case WaitForSeconds ws: c.waitUntil = Time.time + ws.seconds; return;
                    // This counts on Time.time, the same game clock that WaitForSeconds uses;
                    // Unity's WaitForSecondsRealtime counts unscaled real time instead.
                    case WaitForSecondsRealtime wr: c.waitUntil = Time.time + wr.seconds; return;
                    case CustomYieldInstruction cy2: if (!cy2.keepWaiting) return; c.waiting = cy2; return;
                    case IEnumerator ie: c.stack.Push(ie); continue;
                    default: c.waiting = cur; return;
                }
            }
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => invokes.Add(new Inv { mb = mb, name = name, time = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat >= 0) i.time += Math.Max(i.repeat, 0.0001f); else invokes.Remove(i);
                Call(i.mb, i.name, null);
            }
        }

        // ---------------- 2D triggers ----------------
        static void Triggers()
        {
            var cols = new List<Collider2D>();
            foreach (var g in all) if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.comps) if (c is Collider2D col && col._enabled) cols.Add(col);
            if (cols.Count < 2 && touching.Count == 0) return;
            var now = new HashSet<(int, int)>();
            var byId = cols.ToDictionary(c => c.id);
            for (int i = 0; i < cols.Count; i++)
            {
                var a = cols[i];
                bool ra = !Object.IsNull(a.attachedRigidbody);
                var ba = a.Rect2D();
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var b = cols[j];
                    if (!ra && Object.IsNull(b.attachedRigidbody)) continue;
                    if (ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody)) continue;
                    if (!ba.Overlaps(b.Rect2D())) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key)) { Notify(a, b, "OnTriggerEnter2D"); Notify(b, a, "OnTriggerEnter2D"); }
                }
            }
            foreach (var key in touching)
                if (!now.Contains(key) && byId.TryGetValue(key.Item1, out var a) && byId.TryGetValue(key.Item2, out var b))
                { Notify(a, b, "OnTriggerExit2D"); Notify(b, a, "OnTriggerExit2D"); }
            touching = now;
        }
        static void Notify(Collider2D self, Collider2D other, string msg)
        {
            if (self.destroyed) return;
            foreach (var c in self.go.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, msg, other);
            var rb = self.attachedRigidbody;
            if (!Object.IsNull(rb) && rb.go != self.go) foreach (var c in rb.go.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, msg, other);
        }

        // ---------------- scenes ----------------
        internal static void SwitchScene(string name)
        {
            foreach (var g in all.ToArray()) if (!g.destroyed && g.tr._parent is null && !g.ddol) DestroyNow(g);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            ProcessDestroys(false);
            SceneManagement.SceneManager.active = new SceneManagement.Scene(name);
            Time.levelStart = Time.time;
            try { SceneLoaded?.Invoke(name); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
