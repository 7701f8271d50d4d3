// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders registered by name; loading runs one at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        static int nextHandle;
        public readonly string name;
        public readonly int buildIndex, handle = ++nextHandle;
        public bool loaded;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return Engine.gameObjects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneData == d && d != null).ToArray();
        }

        public override bool Equals(object other) => other is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        class Pending { public SceneData unload; public string name; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Pending> pending = new List<Pending>();
        static SceneData active, building, dontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static SceneData DontDestroyScene => dontDestroy ?? (dontDestroy = new SceneData("DontDestroyOnLoad", -1) { loaded = true });

        internal static SceneData SceneForNewObjects()
        {
            if (building != null) return building;
            if (active == null) { active = new SceneData("Untitled", -1) { loaded = true }; loaded.Add(active); }
            return active;
        }

        internal static void Reset()
        {
            registered.Clear(); loaded.Clear(); pending.Clear();
            active = building = dontDestroy = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }

        /// <summary>Stand-in API: makes a scene loadable by name; its build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            int i = registered.FindIndex(p => p.Key == name);
            if (i >= 0) registered[i] = new KeyValuePair<string, Action>(name, build);
            else registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => new Scene(active);
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded || scene.data == dontDestroy) return false;
            var old = active;
            active = scene.data;
            if (old != active) activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name || s.name == System.IO.Path.GetFileNameWithoutExtension(name ?? "")));

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, null);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode, new AsyncOperation());

        static AsyncOperation Queue(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!registered.Any(p => p.Key == name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return null;
            }
            pending.Add(new Pending { name = name, mode = mode, op = op });
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")] public static bool UnloadScene(Scene scene) => UnloadNow(scene.data);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => QueueUnload(GetSceneByName(sceneName).data);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => QueueUnload(scene.data);

        static AsyncOperation QueueUnload(SceneData s)
        {
            // This stub queues an unload even for the last loaded scene, unlike Unity, which
            // refuses to unload the last loaded scene and logs a warning.
            if (s == null || !s.loaded || s == dontDestroy) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            pending.Add(new Pending { unload = s, op = op });
            return op;
        }

        /// <summary>Called by Engine at the end of each frame: runs queued loads and unloads.</summary>
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                // A held operation here only sets its progress to 0.9, and later queued loads and
                // unloads still run past it; in Unity, an async load held by allowSceneActivation
                // keeps the async operations queued behind it waiting.
                if (p.op != null && !p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                pending.Remove(p);
                if (p.unload != null) UnloadNow(p.unload);
                else LoadNow(p.name, p.mode);
                p.op?.Complete();
            }
        }

        static bool UnloadNow(SceneData s)
        {
            if (s == null || !s.loaded || s == dontDestroy) return false;
            foreach (var go in new Scene(s).GetRootGameObjects()) Engine.Guard(go.DestroyNow);
            s.loaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(new Scene(s));
            return true;
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            int index = registered.FindIndex(p => p.Key == name);
            if (index < 0) return;
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) UnloadNow(s);
            var scene = new SceneData(name, index) { loaded = true };
            loaded.Add(scene);
            var before = new HashSet<GameObject>(Engine.gameObjects);
            var outer = building;
            building = scene;
            Engine.suspendActivation++;
            try { registered[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = outer; Engine.suspendActivation--; }
            if (mode == LoadSceneMode.Single || active == null) SetActiveScene(new Scene(scene));
            Engine.levelLoadTime = Time.timeD;
            if (Engine.suspendActivation == 0)
                foreach (var go in Engine.gameObjects.ToArray())
                    if (!before.Contains(go) && !go.destroyed && go.activeInHierarchy) Engine.ActivateSelf(go);
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }
    }
}
