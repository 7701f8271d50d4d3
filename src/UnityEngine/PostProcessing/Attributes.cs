/*
 * Declares attribute types carrying data for inspector drawing: a property name with a dirty flag,
 * a minimum value, a method name, and a parameterless group marker.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        /// <summary>
        /// This field is public and writable, unlike name, so it can be changed after construction.
        /// </summary>
        public bool dirty;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }

    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        public TrackballGroupAttribute() {}
    }
}
