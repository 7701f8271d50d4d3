// Stand-in for Unity's Component, Behaviour and MonoBehaviour: attached scripts with lifecycle and coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject pendingOwner;
        internal GameObject gameObjectField;

        /// <summary>
        /// The owner is set before the constructor runs, so gameObject works there; Unity does not
        /// allow gameObject in a script constructor.
        /// </summary>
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

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();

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

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
    }
}
