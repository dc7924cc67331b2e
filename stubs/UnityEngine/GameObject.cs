// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components (with [RequireComponent]),
// Find by name or path, tags, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Engine.SceneData sceneData;   // 只对根物体有意义；null 表示预制体资源
        [NonSerialized] bool activeSelfFlag = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.owner = this;
            components.Add(t);
            Engine.OnCreated(this);
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var type in types) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null ? sceneData != null : transform.parent.gameObject.activeInHierarchy);
        public Scene scene { get { var r = transform.root.gameObject; return new Scene(r.sceneData); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.OnActiveChanged(this, now);
        }
        internal void SetActiveRaw(bool value) { activeSelfFlag = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rt = new RectTransform();
                rt.CopyFrom(transform);
                rt.owner = this;
                Engine.ReplaceTransform(transform, rt);
                components[0] = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy && g.sceneData != null) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in g.transform.children) Collect(child.gameObject, list, includeInactive);
        }
        /// <summary>
        /// This searches inactive objects too, whereas Unity's GetComponentInParent without
        /// includeInactive skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// This sends to inactive objects too, and it stays silent when no component has the
        /// method; Unity sends no messages to inactive objects and by default logs an error when
        /// there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                foreach (var m in c.GetType().GetMethods(Engine.AnyInstance))
                {
                    if (m.Name != methodName) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) { m.Invoke(c, null); break; }
                    if (ps.Length == 1) { m.Invoke(c, new[] { value }); break; }
                }
            }
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (var root in Engine.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (slash >= 0)
                {
                    if (root.name != path.Substring(0, slash)) continue;
                    var t = root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    var g = FindActive(root, path, name.StartsWith("/"));
                    if (g != null) return g;
                }
            }
            return null;
        }
        static GameObject FindActive(GameObject g, string name, bool rootOnly)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            if (rootOnly) return null;
            foreach (var c in g.transform.children)
            {
                var f = FindActive(c.gameObject, name, false);
                if (f != null) return f;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in Engine.AllGameObjects(false)) if (g.tag == tag) list.Add(g);
            return list.ToArray();
        }
    }
}
