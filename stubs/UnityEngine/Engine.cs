// Stand-in for the Unity player itself: the world of scenes and objects, the player loop (Awake, OnEnable, Start,
// FixedUpdate with the physics step, Update, coroutines, LateUpdate, end of frame, delayed Destroy, scene loads),
// Instantiate as a deep copy. Its public members are the few host-facing calls that Unity has no public API for:
// register a scene builder or a prefab, run a frame, press a key, deliver a contact, start a fresh world, tell
// whether a finger reaches an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal class SceneData
        {
            public string name;
            public int handle, buildIndex;
            public bool isLoaded;
            public List<GameObject> roots = new List<GameObject>();
        }

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene, dontDestroyScene;
        static SceneData building;
        static int nextHandle, prefabDepth, deferDepth;
        static List<GameObject> deferred = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static bool endOfFramePhase;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every line written by Debug.Log since the last Reset, and the exceptions thrown by scripts.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Length of one frame of the player loop, in unscaled seconds.</summary>
        public static float FrameTime = 0.02f;

        public static void RegisterScene(string name, Action build)
        {
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
            sceneBuilders[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        /// <summary>A fresh world: no scenes, no objects, time at zero, PlayerPrefs read again from their file.</summary>
        public static void Reset()
        {
            scenes = new List<SceneData>();
            activeScene = dontDestroyScene = building = null;
            prefabs = new Dictionary<string, GameObject>();
            deferred = new List<GameObject>();
            coroutines = new List<Coroutine>();
            invokes.Clear(); destroys.Clear(); operations.Clear(); keysHeld.Clear(); keysDown.Clear();
            prefabDepth = deferDepth = 0;
            fixedAccumulator = 0;
            Time.Reset();
            Debug.unityLogger.logEnabled = true;
            PlayerPrefs.Reload();
            Log.Clear(); Exceptions.Clear();
        }

        public static void RunFrame()
        {
            Time.BeginFrame(FrameTime);
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                // Unlike Unity's 2D physics, a body here only moves by its velocity: there is no
                // gravity and no collision response, and contact messages come only from Contact.
                foreach (var rb in AllComponents(true))
                    if (rb is Rigidbody2D body && body.bodyType != RigidbodyType2D.Static && body.simulated)
                        body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time) continue;
                invokes.Remove(inv);
                if (inv.mb) Call(inv.mb, inv.method);
            }
            ResumeCoroutines();
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            endOfFramePhase = true;
            ResumeCoroutines();
            endOfFramePhase = false;
            // Destruction happens only here, after the end-of-frame coroutines have run; Unity
            // destroys objects before rendering, so such a coroutine would already find them gone.
            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            foreach (var op in operations.ToArray()) op.Advance();
            keysDown.Clear();
        }

        /// <summary>Runs the player loop for the given unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) RunFrame();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (keysHeld.Add(key)) keysDown.Add(key); }
            else keysHeld.Remove(key);
        }

        /// <summary>The contact that the physics engine would report between a and b: OnTriggerXxx2D when either
        /// collider is a trigger, else OnCollisionXxx2D; phase is Enter, Stay or Exit.</summary>
        public static void Contact(GameObject a, GameObject b, string phase = "Enter")
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            // Unlike Unity, neither object needs a Rigidbody2D, and a missing collider is passed
            // on as null.
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            foreach (var (self, other, otherCollider) in new[] { (a, b, cb), (b, a, ca) })
            {
                object arg = trigger ? (object)otherCollider : new Collision2D(other, otherCollider);
                foreach (var c in self.GetComponents<MonoBehaviour>())
                    Call(c, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
            }
        }

        // ---- 内部：对象的创建、激活与销毁 ----

        /// <summary>The root objects of every loaded scene.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            foreach (var s in scenes.ToArray()) foreach (var r in s.roots.ToArray()) yield return r;
        }

        internal static List<GameObject> AllGameObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (var r in Roots()) Walk(r, list, includeInactive);
            return list;
        }
        static void Walk(GameObject g, List<GameObject> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.Add(g);
            foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject, list, includeInactive);
        }

        internal static List<Component> AllComponents(bool includeInactive)
        {
            var list = new List<Component>();
            foreach (var g in AllGameObjects(includeInactive)) list.AddRange(g.components);
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in AllComponents(false)) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void Call(MonoBehaviour mb, string method, object arg = null)
        {
            if (mb.destroyed) return;
            var key = (mb.GetType(), method + (arg == null ? "" : "/1"));
            if (!methodCache.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (var cand in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                        if (cand.Name == method && cand.GetParameters().Length == (arg == null ? 0 : 1)) { m = cand; break; }
                methodCache[key] = m;
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, arg == null ? null : new[] { arg });
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>A line printed and kept in Log: what a stand-in records, that the SDK's server or the phone would have
        /// received, whatever the game's logging setting is (Debug's lines come here only while logging is on).</summary>
        internal static void Record(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Whether a finger reaches g: no enabled CanvasGroup on it or above it blocks no raycasts or is not interactable.</summary>
        public static bool Reachable(GameObject g)
        {
            return CanvasGroup.Allows(g.transform, raycast: true) && CanvasGroup.Allows(g.transform, raycast: false);
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void OnCreated(GameObject g)
        {
            if (prefabDepth > 0) return;
            g.sceneData = building ?? activeScene;
            g.sceneData?.roots.Add(g);
            if (deferDepth > 0) deferred.Add(g);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (prefabDepth > 0 || !(c is MonoBehaviour mb)) return;
            if (deferDepth > 0) { if (!deferred.Contains(c.gameObject)) deferred.Add(c.gameObject); return; }
            if (c.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = deferred;
            deferred = new List<GameObject>();
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken && g.activeInHierarchy) Awake(mb);
        }

        internal static void OnActiveChanged(GameObject g, bool active)
        {
            if (prefabDepth > 0 || deferDepth > 0) return;
            foreach (var child in AllIn(g, active))
                foreach (var c in child.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    if (active && !mb.awoken) Awake(mb);
                    else if (mb.awoken && mb.enabled) Call(mb, active ? "OnEnable" : "OnDisable");
                }
        }
        // 子树中与 g 一起改变了激活状态的物体
        static List<GameObject> AllIn(GameObject g, bool active)
        {
            var list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++)
                foreach (var t in list[i].transform.children)
                    if (t.gameObject.activeSelf) list.Add(t.gameObject);
            return list;
        }

        internal static void Reparent(Transform t, Transform p)
        {
            var g = t.gameObject;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else
            {
                if (g.sceneData != null) g.sceneData.roots.Remove(g);
            }
            var scene = t.root.gameObject.sceneData;
            t.parentT = p;
            if (p != null) p.children.Add(t);
            else
            {
                g.sceneData = scene ?? g.sceneData;
                g.sceneData?.roots.Add(g);
            }
        }

        internal static void ReplaceTransform(Transform old, Transform now)
        {
            foreach (var c in now.children) c.parentT = now;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = now;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add((obj, Time.time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.ToArray()) DestroyComponent(c, active);
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                else g.sceneData?.roots.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target is Component c ? c.gameObject : target as GameObject;
            if (g == null) return;
            g = g.transform.root.gameObject;
            if (dontDestroyScene == null)
            {
                dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", handle = ++nextHandle, buildIndex = -1, isLoaded = true };
                scenes.Add(dontDestroyScene);
            }
            MoveToScene(g, dontDestroyScene);
        }

        internal static void MoveToScene(GameObject g, SceneData s)
        {
            g.sceneData?.roots.Remove(g);
            g.sceneData = s;
            s.roots.Add(g);
        }

        // ---- 场景 ----

        internal static void LoadSceneNow(string name, bool additive)
        {
            if (!sceneBuilders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (!additive)
                foreach (var s in scenes.ToArray()) if (s != dontDestroyScene) UnloadNow(s);
            var scene = new SceneData { name = name, handle = ++nextHandle, buildIndex = buildOrder.IndexOf(name), isLoaded = true };
            scenes.Add(scene);
            if (!additive || activeScene == null) activeScene = scene;
            var previous = building;
            building = scene;
            deferDepth++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building = previous; EndDefer(); }
        }

        internal static void UnloadNow(SceneData s)
        {
            foreach (var r in s.roots.ToArray()) DestroyNow(r);
            s.isLoaded = false;
            scenes.Remove(s);
            if (activeScene == s) activeScene = scenes.Find(x => x != dontDestroyScene);
        }

        internal static SceneData FindScene(string name) { return scenes.Find(s => s.name == name); }

        // ---- 预制体与 Instantiate ----

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out var p)) return p;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            prefabDepth++;
            try { p = build(); }
            finally { prefabDepth--; }
            prefabs[path] = p;
            return p;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                var go = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>();
                deferDepth++;
                GameObject copy;
                try
                {
                    copy = CloneTree(go, parent, map);
                    foreach (var pair in map)
                        if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map, 0);
                    copy.name = go.name + "(Clone)";
                }
                finally { EndDefer(); }
                return (Object)map[original];
            }
            return original.CloneAsset();
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var prev = building;
            building = null;
            var n = new GameObject(g.name);
            building = prev;
            n.SetActiveRaw(g.activeSelf);
            n.tag = g.tag;
            n.layer = g.layer;
            if (g.transform is RectTransform rt)
            {
                var nrt = (RectTransform)n.AddComponent(typeof(RectTransform));
                nrt.sizeDelta = rt.sizeDelta; nrt.pivot = rt.pivot; nrt.anchorMin = rt.anchorMin; nrt.anchorMax = rt.anchorMax;
            }
            if (parent != null) Reparent(n.transform, parent);
            n.transform.localPosition = g.transform.localPosition;
            n.transform.localRotation = g.transform.localRotation;
            n.transform.localScale = g.transform.localScale;
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = n;
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledRaw(b.enabled);
                n.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in g.transform.children.ToArray()) CloneTree(child.gameObject, n.transform, map);
            return n;
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool stub = t.Assembly == typeof(Engine).Assembly;
                    // For classes in this stub assembly, private fields are copied even without
                    // SerializeField, unlike Unity, which copies only serialized fields.
                    if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var v = CloneValue(f.GetValue(src), map, depth, stub);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth, bool stub)
        {
            // A null field stays null in the copy, whereas Unity gives a plain serializable-class
            // or array field a new empty instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            if (depth > 10) return Skip;
            if (v is Delegate d)
            {
                // Delegates held by stub classes are copied, and each target is moved to its clone
                // when that target is in the copied tree; Unity's Instantiate carries over no
                // listener added at run time.
                if (!stub) return Skip;
                Delegate result = null;
                foreach (var one in d.GetInvocationList())
                {
                    var target = one.Target is Object ot && map.TryGetValue(ot, out var mt) ? mt : one.Target;
                    result = Delegate.Combine(result, target == null ? one : Delegate.CreateDelegate(one.GetType(), target, one.Method));
                }
                return result;
            }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map, depth + 1, stub) is var x && x == Skip ? null : x, i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) { var x = CloneValue(item, map, depth + 1, stub); nl.Add(x == Skip ? null : x); }
                return nl;
            }
            if (type.Assembly == typeof(Engine).Assembly || (type.IsSerializable && type.Assembly != typeof(object).Assembly))
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        // ---- 协程与 Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.waitFor = null;
            co.endOfFrame = false;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is WaitForSecondsRealtime r) co.resumeAtRealtime = Time.realtimeSinceStartup + r.seconds;
                else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeAt = endOfFramePhase ? Time.frameCount + 1 : Time.frameCount; }
                co.waitFor = y;
                return;
            }
            co.done = true;
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.stopped || !co.owner || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.endOfFrame) return endOfFramePhase && Time.frameCount >= co.resumeAt;
            if (endOfFramePhase) return false;
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= co.resumeAtRealtime;
                case Coroutine c: return c.done || c.stopped;
                case AsyncOperation op: return op.isDone;
                // Any other yielded object resumes on the next frame here; Unity waits for the
                // next FixedUpdate on WaitForFixedUpdate, and until keepWaiting is false on a
                // custom yield instruction.
                default: return co.lastFrame < Time.frameCount;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines) if (co.owner == owner && (routine == null || co.root == routine)) co.stopped = true;
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time) { invokes.Add((mb, method, Time.time + time)); }
        internal static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => i.mb == mb); }
    }
}
