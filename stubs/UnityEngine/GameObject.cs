// Stand-in for Unity's UnityEngine.GameObject: components, activation, tags, layers, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal SceneData sceneData;
        internal bool isPrefab;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t));
            transformField = (Transform)Component.Create(rect ?? typeof(Transform), this);
            this.components.Add(transformField);
            sceneData = SceneManager.SceneForNewObjects();
            Engine.gameObjects.Add(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public Scene scene => new Scene(transformField.root.gameObject.sceneData);
        /// <summary>
        /// Any int is stored as given; Unity accepts only layers 0 to 31 and logs an error for a
        /// value outside that range.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is accepted here and null becomes "Untagged"; Unity instead raises an error
        /// when the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get => tagField; set => tagField = value ?? "Untagged"; }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                var t = transformField;
                for (; t.parentField != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return t.gameObject.activeSelfField && !t.gameObject.isPrefab && !destroyed;
            }
        }
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
        [Obsolete] public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in transform) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        public void SetActive(bool value)
        {
            if (destroyed || value == activeSelfField) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivate(this);
            else if (!was && now) Engine.Activate(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            // On a destroyed object this quietly returns null, and SetActive likewise returns
            // without effect; Unity throws MissingReferenceException for calls on a GameObject
            // that has been destroyed.
            if (destroyed) return null;
            var c = AddComponentInternal(componentType);
            if (activeInHierarchy && Engine.suspendActivation == 0)
                foreach (var m in components.ToArray())
                    if (m is MonoBehaviour mb && !mb.awoken && activeInHierarchy) Engine.ActivateComponent(mb);
            return c;
        }

        internal Component AddComponentInternal(Type type, bool addRequired = true)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == transformField.GetType()) return transformField;
                var old = transformField;
                var nt = (Transform)Component.Create(type, this);
                nt.TakeOver(old);
                components[components.IndexOf(old)] = nt;
                transformField = nt;
                old.destroyed = true;
                return nt;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (addRequired)
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponentInternal(r);
            var c = Component.Create(type, this);
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (!c.destroyed && c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformField.children.ToArray())
                if (includeInactive || child.gameObject.activeSelfField)
                    foreach (var d in child.gameObject.Descendants(includeInactive)) yield return d;
        }
        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (var t = transformField; t != null; t = t.parentField)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => Ancestors(includeInactive).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transformField;
                bool ok = true;
                for (int i = parts.Length - 2; i >= (rooted ? 1 : 0) && ok; i--)
                {
                    t = t.parentField;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rooted || t.parentField == null)) return go;
            }
            return null;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return false;
            bool any = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                Engine.Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
            return any;
        }

        static MethodInfo FindMessage(Type type, string name, object value)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            return null;
        }

        // ---- destroy ----
        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.Deactivate(this);
            DestroyTree();
            transformField.parentField?.children.Remove(transformField);
            transformField.parentField = null;
        }

        void DestroyTree()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { mb.awoken = false; Engine.Send(mb, "OnDestroy"); }
            foreach (var child in transformField.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components) { c.destroyed = true; if (c is MonoBehaviour mb) Engine.StopAll(mb); }
            destroyed = true;
            Engine.gameObjects.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }
}
