// Stand-in for Unity's Animator and its state types: keeps states and parameters, time runs from Time.time, fires its clips' events; plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var a = events; System.Array.Resize(ref a, a.Length + 1); a[a.Length - 1] = evt; events = a; }
    }

    /// <summary>A function of the object's scripts called (as by SendMessage, with no argument or this event) when the clip's time passes time.</summary>
    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime;
        public float normalizedTime => m_NormalizedTime;
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Stand-in: every state lasts a second and does not loop.</summary>
        const float StateLength = 1f;

        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        static uint[] crcTable;

        class LayerState { public int hash; public string name; public float startTime, startNorm; public float weight; public int plays, evPlays = -1; public float evTime; }
        /// <summary>Runtime state; a copy made by Instantiate starts afresh, as Unity's does.</summary>
        class State
        {
            internal Animator owner;
            internal float speed = 1f;
            internal readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
            internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            internal readonly Dictionary<int, int> ints = new Dictionary<int, int>();
            internal readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        }
        State state;
        State S => state != null && ReferenceEquals(state.owner, this) ? state : Fresh();
        /// <summary>A new state; a copy's controller came as a field, so it is listed here for its events.</summary>
        State Fresh()
        {
            runtimeAnimatorController = controller;
            return state = new State { owner = this };
        }
        Dictionary<int, LayerState> layers => S.layers;
        Dictionary<int, float> floats => S.floats;
        Dictionary<int, int> ints => S.ints;
        Dictionary<int, bool> bools => S.bools;

        RuntimeAnimatorController controller;
        static readonly List<Animator> withController = new List<Animator>();
        /// <summary>Stand-in: the clips whose names are state names give those states their events.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; if (value != null && !withController.Contains(this)) withController.Add(this); }
        }

        /// <summary>Stand-in: after the scripts' Update, calls the events of each playing state's clip whose time has passed since the last frame.</summary>
        internal static void FireEvents()
        {
            withController.RemoveAll(a => a == null);
            foreach (var a in withController.ToArray())
            {
                if (!a.isActiveAndEnabled || a.controller == null) continue;
                foreach (var s in new List<LayerState>(a.layers.Values))
                {
                    float now = a.NormalizedTime(s) * StateLength;
                    float prev = s.evPlays != s.plays ? s.startNorm * StateLength - 1e-5f : s.evTime;
                    s.evPlays = s.plays; s.evTime = now;
                    AnimationClip clip = System.Array.Find(a.controller.animationClips, c => c != null && c.name == s.name);
                    if (clip == null || now <= prev) continue;
                    foreach (var e in clip.events)
                        if (e.time > prev && e.time <= now) a.gameObject.SendMessage(e.functionName, e, SendMessageOptions.RequireReceiver);
                }
            }
        }

        public AnimatorUpdateMode updateMode { get; set; }

        /// <summary>CRC-32 of the name, as Unity hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            lock (hashes) if (hashes.TryGetValue(name, out int known)) return known;
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[i] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            int h = (int)(crc ^ 0xFFFFFFFFu);
            lock (hashes) { names[h] = name; hashes[name] = h; }
            return h;
        }

        /// <summary>
        /// Layer names here come only from the index, while Unity returns the names the controller
        /// gives its layers, so a full path such as "Base Layer.Run" can differ for any layer but
        /// the first.
        /// </summary>
        public string GetLayerName(int layerIndex) => layerIndex <= 0 ? "Base Layer" : "Layer " + layerIndex;

        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        LayerState Layer(int layer)
        {
            if (layer < 0) layer = 0;
            if (!layers.TryGetValue(layer, out var s))
            {
                s = new LayerState { name = "", startTime = Now, weight = layer == 0 ? 1f : 0f };
                s.hash = StringToHash(s.name);
                layers[layer] = s;
            }
            return s;
        }

        float NormalizedTime(LayerState s) => s.startNorm + (Now - s.startTime) * S.speed / StateLength;

        public float speed
        {
            get => S.speed;
            set
            {
                foreach (var s in layers.Values) { s.startNorm = NormalizedTime(s); s.startTime = Now; }
                S.speed = value;
            }
        }

        // States: switching happens at once (transitions take no time).
        void Enter(int hash, string name, int layer, float normalizedTime)
        {
            var s = Layer(layer);
            int dot = name != null ? name.LastIndexOf('.') : -1;
            if (dot >= 0 && name.Substring(0, dot) == GetLayerName(layer < 0 ? 0 : layer)) name = name.Substring(dot + 1);
            if (name != null) hash = StringToHash(name);
            if (float.IsNegativeInfinity(normalizedTime) && s.hash == hash) return;
            s.name = name ?? "";
            s.hash = hash;
            s.startTime = Now;
            s.startNorm = float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
            s.plays++;
        }

        /// <summary>
        /// Any state name is entered, known or not; Unity instead warns that the state could not be
        /// found and does not switch to it.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Enter(StringToHash(stateName), stateName, layer, normalizedTime);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) =>
            Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StateLength);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f) =>
            Play(stateName, layer, normalizedTimeOffset);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var s = Layer(layerIndex);
            string full = s.name.Length > 0 ? GetLayerName(layerIndex) + "." + s.name : "";
            return new AnimatorStateInfo
            {
                m_Name = s.hash, m_FullPath = full.Length > 0 ? StringToHash(full) : s.hash,
                m_NormalizedTime = NormalizedTime(s)
            };
        }

        // Parameters, by name or hash.
        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        /// <summary>
        /// Any parameter name is stored and read here, and an unset one reads as 0 or false,
        /// whereas Unity warns that a parameter the controller lacks does not exist.
        /// </summary>
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;

        /// <summary>
        /// Empty here: time still follows the game clock, unlike Unity, where this call advances
        /// the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }

        // IK and look-at: nothing is posed.
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }
}
