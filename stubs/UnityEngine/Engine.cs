// The stand-in's own player loop (Unity's native engine loop): runs frames in Unity's order at a fixed frame delta.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of unscaled time each frame advances; fixed so that runs repeat exactly.</summary>
        public static float frameDeltaTime = 1f / 60f;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> endOfFrameOps = new List<AsyncOperation>();
        internal static int suspendActivation;
        internal static double levelLoadTime;
        static bool quitSent;

        /// <summary>Loads the first scene right away, as the player does before its first frame.</summary>
        public static void Begin(string firstScene)
        {
            SceneManager.LoadScene(firstScene);
            SceneManager.ProcessPending();
        }

        /// <summary>Makes a prefab: a GameObject in no scene whose scripts never run; Instantiate gives live copies.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name) { isPrefab = true };
            go.sceneData = null;
            return go;
        }

        /// <summary>Runs frames until <paramref name="frames"/> have run or the game asked to quit.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDelta = frameDeltaTime;
            Time.unscaledTimeD += frameDeltaTime;
            Time.frameDelta = Mathf.Min(frameDeltaTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.timeD += Time.frameDelta;
            Time.smoothDeltaTime = Time.frameCount == 1 ? Time.frameDelta : Time.smoothDeltaTime + (Time.frameDelta - Time.smoothDeltaTime) * 0.2f;
            behaviours.RemoveAll(b => b.destroyed);
            Input.BeginFrame();
            RunStarts();

            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-7)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.fixedUnscaledTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Guard(Physics.ProcessTriggers);
                }
                finally { Time.inFixedStep = false; }
            }

            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Guard(Animator.FireEvents);
            Broadcast("LateUpdate");

            // Nothing renders here: no camera or OnGUI pass runs between LateUpdate and the
            // end-of-frame work, as it does in Unity.
            EndOfFrame();
        }

        /// <summary>Destroys every object and resets time, scenes and input, for a clean start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Guard(go.DestroyNow);
            foreach (var a in assets.ToArray()) Guard(() => Object.DestroyImmediate(a));
            gameObjects.Clear(); behaviours.Clear(); assets.Clear(); coroutines.Clear();
            pendingDestroys.Clear(); endOfFrameOps.Clear();
            suspendActivation = 0; levelLoadTime = 0;
            QuitRequested = quitSent = false;
            frameDeltaTime = 1f / 60f;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Physics.Reset();
        }

        static void EndOfFrame()
        {
            foreach (var p in pendingDestroys.ToArray())
            {
                if (p.Value > Time.timeD + 1e-7) continue;
                pendingDestroys.Remove(p);
                Guard(() => Object.DestroyImmediate(p.Key));
            }
            SceneManager.ProcessPending();
            foreach (var op in endOfFrameOps.ToArray()) op.Complete();
            endOfFrameOps.Clear();
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (var b in behaviours.ToArray()) if (!b.destroyed) Send(b, "OnApplicationQuit");
                Application.RaiseQuitting();
            }
        }

        // ---- lifecycle ----
        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || !b.live || b.destroyed) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator e) StartCoroutine(b, e);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.live && !b.destroyed) Send(b, message);
        }

        internal static void Activate(GameObject go)
        {
            if (suspendActivation > 0) return;
            ActivateSelf(go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void ActivateSelf(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (!mb.destroyed && mb.enabledField && !mb.live && mb.gameObject.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    StopAll(mb);
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfField) Deactivate(child.gameObject);
        }

        // ---- messages ----
        static readonly Dictionary<Type, Dictionary<string, Func<object, object>>> messageCache = new Dictionary<Type, Dictionary<string, Func<object, object>>>();

        static Func<object, object> Message(Type type, string name)
        {
            if (!messageCache.TryGetValue(type, out var map)) messageCache[type] = map = new Dictionary<string, Func<object, object>>();
            if (map.TryGetValue(name, out var f)) return f;
            MethodInfo m = null;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
            if (m != null)
            {
                var p = Expression.Parameter(typeof(object));
                Expression call = Expression.Call(Expression.Convert(p, type), m);
                call = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<object, object>>(call, p).Compile();
            }
            return map[name] = f;
        }

        /// <summary>Calls a parameterless message (any access, inherited) on a script; exceptions are logged.</summary>
        internal static object Send(Object target, string name)
        {
            var f = Message(target.GetType(), name);
            if (f == null) return null;
            try { return f(target); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, target); return null; }
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved;
                co.wait = null;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); Finish(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other && other.done) continue;
                co.wait = y;
                co.lastFrame = Time.frameCount;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (var waiter in coroutines.ToArray())
                if (waiter.wait == co && !waiter.done) Advance(waiter);
        }

        /// <summary>Resumes, after Update, the coroutines whose wait is over.</summary>
        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                object w = co.wait;
                bool ready;
                // Apart from an AsyncOperation or a Coroutine, every yielded value lets the
                // coroutine resume on the next frame here, any YieldInstruction included. Unity
                // instead resumes timed, fixed-update and end-of-frame waits at their own moment.
                if (w is AsyncOperation op) ready = op.isDone;
                else if (w is Coroutine other) ready = other.done;
                else ready = co.lastFrame < Time.frameCount;
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner && match(co)) { co.done = true; coroutines.Remove(co); }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            StopCoroutines(owner, c => true);
        }
    }
}
