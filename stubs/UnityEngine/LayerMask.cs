// Stand-in for Unity's UnityEngine.LayerMask: a bit mask of layers, with a process-wide table of layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        // Unity's built-in layers; any other name is given the next free index from 8 on, kept for the process.
        static readonly string[] s_Names = new string[32];
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();
        static LayerMask()
        {
            Register(0, "Default"); Register(1, "TransparentFX"); Register(2, "Ignore Raycast"); Register(4, "Water"); Register(5, "UI");
        }
        static void Register(int layer, string name) { s_Names[layer] = name; s_Layers[name] = layer; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Layers)
            {
                if (s_Layers.TryGetValue(layerName, out int layer)) return layer;
                for (int i = 8; i < 32; i++)
                    if (s_Names[i] == null) { Register(i, layerName); return i; }
                return -1;
            }
        }
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) return 0;
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
