// Stand-in for Unity's UnityEngine.Object: identity, destroyed-equals-null, Destroy, Find and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int instanceId = --nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Engine.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored, so asset objects are destroyed either way;
        /// Unity refuses to destroy an asset with DestroyImmediate unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) c.DestroyNow();
            else
            {
                if (obj is ScriptableObject so) { Engine.Send(so, "OnDisable"); Engine.Send(so, "OnDestroy"); }
                obj.destroyed = true;
                Engine.assets.Remove(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneData = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type).ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var a in Engine.assets.ToArray())
                if (!a.destroyed && type.IsInstanceOfType(a)) yield return a;
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var map0 = new Dictionary<object, object>();
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject) { Engine.assets.Add(copy); Engine.Send(copy, "Awake"); Engine.Send(copy, "OnEnable"); }
                return copy;
            }
            var map = new Dictionary<object, object>();
            Engine.suspendActivation++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                Transform rt = root.transform, st = srcGo.transform;
                bool useLocal = parent != null && !worldStays && !pos.HasValue;
                rt.localPosition = useLocal ? st.localPosition : st.position;
                rt.localRotation = useLocal ? st.localRotation : st.rotation;
                rt.localScale = st.localScale;
                if (parent != null) rt.SetParent(parent, worldStays);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            }
            finally { Engine.suspendActivation--; }
            if (root.activeInHierarchy) Engine.Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType() != typeof(Transform) ? new[] { src.transform.GetType() } : new Type[0]);
            map[src] = go;
            map[src.transform] = go.transform;
            go.activeSelfField = src.activeSelfField;
            go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
            Transform t = go.transform, s = src.transform;
            t.localPositionField = s.localPositionField; t.localRotationField = s.localRotationField; t.localScaleField = s.localScaleField;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                map[c] = copy;
            }
            foreach (Transform child in s.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParentRaw(t);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] InstanceFields(Type type, Type stopAt)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                return fieldCache[type] = list.ToArray();
            }
        }

        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };

        /// <summary>
        /// Copies every instance field below the core classes, private and [NonSerialized] ones
        /// included, through CopyValue; Unity's Instantiate copies only serialized fields, so in a
        /// Unity clone the rest start at their defaults, while here they keep the source's values.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in InstanceFields(src.GetType(), typeof(Object)))
                if (Array.IndexOf(coreTypes, f.DeclaringType) < 0) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 8) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                if (arr.Rank == 1 && !arr.GetType().GetElementType().IsPrimitive)
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (type.Namespace != null && (type.Namespace.StartsWith("System") || type.Namespace.StartsWith("Newtonsoft"))) return v;
            if (type.IsValueType && !type.IsEnum && type.Namespace != "UnityEngine")
            {
                object boxed = v;
                foreach (var f in InstanceFields(type, typeof(ValueType))) f.SetValue(boxed, CopyValue(f.GetValue(v), map, depth + 1));
                return boxed;
            }
            if (type.IsClass && type.IsSerializable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (var f in InstanceFields(type, typeof(object)))
                    f.SetValue(copy, f.IsNotSerialized ? f.GetValue(v) : CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
