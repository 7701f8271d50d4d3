// Stand-in for Unity's ParticleSystem: keeps its settings and play clock; only Emit makes particles, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
            public float Evaluate(float time, float lerpFactor = 0f) => mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color { get => colorMax; set => colorMin = colorMax = value; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) : this() { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 rotation3D { get; set; }
            public float rotation { get => rotation3D.z; set => rotation3D = new Vector3(0f, 0f, value); }
            public Vector3 angularVelocity3D { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get => new Vector3(startSize, startSize, startSize); set => startSize = value.x; }
            public Color32 startColor { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public Color32 GetCurrentColor(ParticleSystem system) => startColor;
            public float GetCurrentSize(ParticleSystem system) => startSize;
            public Vector3 GetCurrentSize3D(ParticleSystem system) => startSize3D;
        }

        /// <summary>A handle that reads and writes the system's settings.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
            public float simulationSpeed { get => ps.m_SimulationSpeed; set => ps.SetSpeed(value); }
            public int maxParticles { get => ps.m_MaxParticles; set => ps.m_MaxParticles = Mathf.Max(0, value); }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.m_SimulationSpace; set => ps.m_SimulationSpace = value; }
            public MinMaxCurve startLifetime { get => ps.m_StartLifetime; set => ps.m_StartLifetime = value; }
            public MinMaxCurve startSize { get => ps.m_StartSize; set => ps.m_StartSize = value; }
            public MinMaxCurve startSpeed { get => ps.m_StartSpeed; set => ps.m_StartSpeed = value; }
            public MinMaxCurve startDelay { get => ps.m_StartDelay; set => ps.m_StartDelay = value; }
            public MinMaxCurve gravityModifier { get => ps.m_Gravity; set => ps.m_Gravity = value; }
            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.m_EmissionEnabled; set => ps.m_EmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.m_Rate; set => ps.m_Rate = value; }
        }

        float m_Duration = 5f, m_SimulationSpeed = 1f;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        int m_MaxParticles = 1000;
        ParticleSystemSimulationSpace m_SimulationSpace;
        MinMaxCurve m_StartLifetime = 5f, m_StartSize = 1f, m_StartSpeed = 5f, m_StartDelay = 0f, m_Gravity = 0f, m_Rate = 10f;
        MinMaxGradient m_StartColor = Color.white;

        // Simulated seconds run with Time.time times simulationSpeed, held while paused; the system's
        // time is counted from the simulated second of the last Play.
        bool started, playing, paused;
        float simBase, simStart, playFrom;
        readonly List<Particle> alive = new List<Particle>();
        readonly List<float> bornAt = new List<float>();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public float duration => m_Duration;

        /// <summary>Systems set to play on awake are playing from their first use until told otherwise.</summary>
        void Begin()
        {
            if (started) return;
            started = true;
            simStart = Time.time;
            playing = m_PlayOnAwake;
        }

        float Sim
        {
            get { Begin(); return paused ? simBase : simBase + (Time.time - simStart) * m_SimulationSpeed; }
        }

        void SetSpeed(float value)
        {
            simBase = Sim; simStart = Time.time;
            m_SimulationSpeed = value;
        }

        float Clock => playing ? Sim - playFrom : 0f;

        public float time
        {
            get { float c = Clock; return m_Loop ? (m_Duration > 0f ? c % m_Duration : 0f) : Mathf.Min(c, m_Duration); }
            set => playFrom = Sim - value;
        }

        public bool isPlaying => playing && !paused && (m_Loop || Clock < m_Duration + m_StartLifetime.constantMax || particleCount > 0);
        public bool isEmitting => playing && !paused && m_EmissionEnabled && (m_Loop || Clock < m_Duration);
        public bool isPaused { get { Begin(); return paused; } }
        public bool isStopped => !isPlaying && !isPaused && particleCount == 0;

        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Begin();
                if (ps.paused) { ps.paused = false; ps.simStart = Time.time; continue; }
                if (ps.isPlaying) continue;
                ps.playing = true; ps.playFrom = ps.Sim;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
                if (!ps.paused) { ps.simBase = ps.Sim; ps.paused = true; }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Begin();
                if (ps.paused) { ps.paused = false; ps.simStart = Time.time; }
                ps.playing = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.Clear(false);
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) { ps.alive.Clear(); ps.bornAt.Clear(); }
        }

        /// <summary>Adds count particles at the system's origin with its start settings.</summary>
        public void Emit(int count)
        {
            Prune();
            float now = Sim;
            for (int i = 0; i < count && alive.Count < m_MaxParticles; i++)
            {
                float life = m_StartLifetime.Evaluate(0f, Random.value);
                alive.Add(new Particle
                {
                    position = m_SimulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero,
                    velocity = Vector3.forward * m_StartSpeed.Evaluate(0f, Random.value),
                    startSize = m_StartSize.Evaluate(0f, Random.value),
                    startColor = m_StartColor.color,
                    startLifetime = life, remainingLifetime = life
                });
                bornAt.Add(now);
            }
        }

        /// <summary>Drops particles whose lifetime has passed on the system's clock, and ages the rest.</summary>
        void Prune()
        {
            float now = Sim;
            for (int i = alive.Count - 1; i >= 0; i--)
            {
                var p = alive[i];
                p.remainingLifetime = p.startLifetime - (now - bornAt[i]);
                if (p.remainingLifetime <= 0f) { alive.RemoveAt(i); bornAt.RemoveAt(i); }
                else alive[i] = p;
            }
        }

        public int particleCount { get { Prune(); return alive.Count; } }

        public int GetParticles(Particle[] particles)
        {
            Prune();
            int n = Mathf.Min(particles.Length, alive.Count);
            alive.CopyTo(0, particles, 0, n);
            return n;
        }
    }
}
