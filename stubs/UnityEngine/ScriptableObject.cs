// Stand-in for Unity's UnityEngine.ScriptableObject: data objects made by CreateInstance (Awake and OnEnable called).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.assets.Add(so);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
