// Stand-in for SimpleJSON's Unity extension: Vector3 to and from JSON ({"x":..,"y":..,"z":..} or [x,y,z]).
using UnityEngine;

namespace SimpleJSON
{
    public abstract partial class JSONNode
    {
        public static implicit operator JSONNode(Vector3 v)
        {
            var o = new JSONObject();
            o["x"] = v.x;
            o["y"] = v.y;
            o["z"] = v.z;
            return o;
        }

        /// <summary>Reads an object with x/y/z keys or an array of three numbers; anything else is zero.</summary>
        public static implicit operator Vector3(JSONNode n)
        {
            if (ReferenceEquals(n, null)) return Vector3.zero;
            if (n.IsArray) return new Vector3(n[0].AsFloat, n[1].AsFloat, n[2].AsFloat);
            return new Vector3(n["x"].AsFloat, n["y"].AsFloat, n["z"].AsFloat);
        }
    }
}
