// Stand-in for Unity's ParticleSystem: keeps its settings and play clock; no particles are made, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public Color32 GetCurrentColor(ParticleSystem system) => startColor;
            public float GetCurrentSize(ParticleSystem system) => startSize;
        }

        /// <summary>A handle that reads and writes the system's settings.</summary>
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.m_SimulationSpeed; set => ps.SetSpeed(value); }
            public int maxParticles { get => ps.m_MaxParticles; set => ps.m_MaxParticles = Mathf.Max(0, value); }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.m_SimulationSpace; set => ps.m_SimulationSpace = value; }
        }

        float m_Duration = 5f, m_SimulationSpeed = 1f;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        int m_MaxParticles = 1000;
        ParticleSystemSimulationSpace m_SimulationSpace;
        MinMaxCurve m_StartLifetime = 5f;

        // Simulated seconds run with Time.time times simulationSpeed, held while paused; the system's
        // time is counted from the simulated second of the last Play.
        bool started, playing, paused;
        float simBase, simStart, playFrom;

        public MainModule main => new MainModule(this);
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

        /// <summary>
        /// Does nothing here, as the stub never holds particles; Unity removes every live particle
        /// from the system, and from its children when withChildren is true.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }

        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts live particles; so a non-looping
        /// system stops playing once duration plus start lifetime has passed.
        /// </summary>
        public int particleCount => 0;

        /// <summary>
        /// Leaves the array untouched and returns 0; Unity fills it with the live particles and
        /// returns how many it wrote.
        /// </summary>
        public int GetParticles(Particle[] particles) => 0;
    }
}
