// Stand-in for the game engine's scene management (UnityEngine.SceneManagement and AsyncOperation).
// A scene's content is registered, by name and in build-index order, by the program that plays the
// engine's part; loading runs its builder and wakes its active objects, a frame after the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// This stub never reads this flag, so a load finishes on the next frame even when it is
        /// false. Unity holds such a load short of completion until the flag is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        internal SceneData Data => data;

        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
        public bool IsValid() { return data != null; }

        public GameObject[] GetRootGameObjects()
        {
            if (data == null) throw new ArgumentException("The scene is invalid.");
            return data.roots.ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> registered = new List<(string, Action)>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(AsyncOperation op, Action finish)> pending = new List<(AsyncOperation, Action)>();
        static SceneData building, dontDestroy, untitled;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>For the program that plays the engine's part: a scene's builder, next build index.</summary>
        public static void Register(string name, Action build) { registered.Add((name, build)); }

        internal static int IndexOf(string nameOrPath)
        {
            string name = Path.GetFileNameWithoutExtension(nameOrPath);
            return registered.FindIndex(r => r.name == nameOrPath || r.name == name);
        }

        internal static IEnumerable<SceneData> AllScenes()
        {
            var all = new List<SceneData>(loaded);
            if (dontDestroy != null) all.Add(dontDestroy);
            return all;
        }

        internal static SceneData TargetScene()
        {
            if (building != null) return building;
            SceneData active = loaded.FirstOrDefault(s => s.isLoaded);
            if (active != null) return active;
            untitled = untitled ?? new SceneData { name = "Untitled", isLoaded = true };
            if (!loaded.Contains(untitled)) loaded.Add(untitled);
            return untitled;
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            dontDestroy = dontDestroy ?? new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            if (root.sceneData == dontDestroy) return;
            root.sceneData.roots.Remove(root);
            dontDestroy.roots.Add(root);
            SetScene(root, dontDestroy);
        }

        static void SetScene(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, scene);
        }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
            pending.Clear();
            building = dontDestroy = untitled = null;
            sceneLoaded = null;
        }

        static SceneData Build(int buildIndex)
        {
            var scene = new SceneData { name = registered[buildIndex].name, buildIndex = buildIndex };
            loaded.Add(scene);
            SceneData outer = building;
            building = scene;
            try { registered[buildIndex].build(); }
            finally { building = outer; }
            scene.isLoaded = true;
            foreach (GameObject root in scene.roots.ToList()) EngineLoop.Activated(root);
            return scene;
        }

        static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToList()) EngineLoop.DestroyNow(root);
            scene.isLoaded = false;
            loaded.Remove(scene);
        }

        /// <summary>Completes the loads and unloads asked for before this frame.</summary>
        internal static void FinishPending()
        {
            var due = pending.ToList();
            pending.Clear();
            foreach (var (op, finish) in due)
            {
                finish();
                op.isDone = true;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return LoadSceneAsync(IndexOf(sceneName), mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= registered.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((op, () =>
            {
                if (mode == LoadSceneMode.Single) foreach (SceneData s in loaded.ToList()) Unload(s);
                SceneData scene = Build(sceneBuildIndex);
                sceneLoaded?.Invoke(new Scene(scene), mode);
            }));
            return op;
        }

        /// <summary>
        /// Loads at once, inside the call, whereas Unity completes LoadScene on the next frame. An
        /// index outside the registered range throws here from the list lookup in Build, after
        /// every loaded scene has already been unloaded. Unity only logs an error in that case.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (SceneData s in loaded.ToList()) Unload(s);
            SceneData scene = Build(sceneBuildIndex);
            sceneLoaded?.Invoke(new Scene(scene), LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }

        static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Any loaded scene can be unloaded here, including the only one left. Unity refuses to
            // unload the last loaded scene and returns null.
            if (!scene.isLoaded) return null;
            SceneData data = scene.Data;
            var op = new AsyncOperation();
            pending.Add((op, () => { if (loaded.Contains(data)) Unload(data); }));
            return op;
        }

        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(loaded.FirstOrDefault(s => s.buildIndex == buildIndex)); }
    }

    public static class SceneUtility
    {
        /// <summary>A registered scene's build index by its name or path; -1 when unknown.</summary>
        public static int GetBuildIndexByScenePath(string scenePath) { return SceneManager.IndexOf(scenePath); }
    }
}
