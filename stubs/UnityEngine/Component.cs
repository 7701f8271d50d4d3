// Stand-in for Unity's Component, Behaviour and MonoBehaviour: attached scripts with lifecycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject pendingOwner;
        internal GameObject gameObjectField;

        public Component() { gameObjectField = pendingOwner; }

        internal static Component Create(Type type, GameObject owner)
        {
            var saved = pendingOwner;
            pendingOwner = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.gameObjectField = owner;
                return c;
            }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { pendingOwner = saved; }
        }

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField?.transform;
        public override string name { get => gameObjectField?.name; set { if (gameObjectField != null) gameObjectField.name = value; } }
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        public bool CompareTag(string tag) => gameObjectField.CompareTag(tag);

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public Component GetComponent(string type) => gameObjectField.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObjectField.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObjectField.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObjectField.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObjectField.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => gameObjectField.GetComponentsInChildren(results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => gameObjectField.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectField.GetComponentsInParent<T>(includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInParent(type, includeInactive);

        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectField.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObjectField.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object value) => gameObjectField.BroadcastMessage(methodName, value);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, value, options);

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (this is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Engine.Send(mb, "OnDisable"); }
                if (mb.awoken) { mb.awoken = false; Engine.Send(mb, "OnDestroy"); }
                Engine.StopAll(mb);
            }
            gameObjectField.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value || destroyed) return;
                enabledField = value;
                if (!(this is MonoBehaviour mb) || !mb.awoken || !gameObject.activeInHierarchy) return;
                if (value && !mb.live) { mb.live = true; Engine.Send(mb, "OnEnable"); }
                else if (!value && mb.live) { mb.live = false; Engine.Send(mb, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        [Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate == 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.timeD + time, repeat = repeatRate });
        }
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == (object)this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Exists(i => i.target == (object)this);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.target == (object)this && i.method == methodName);

        internal MethodInfo FindMethod(string name)
        {
            for (var t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) return m;
            return null;
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
