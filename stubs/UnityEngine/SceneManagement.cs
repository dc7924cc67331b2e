// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) and UnityEngine.AsyncOperation.
// Scenes are built by the builders that the host registers with Engine.RegisterScene.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;

        // 每帧推进：进度先到 0.9，允许激活后再真正切换场景；与 Unity 一样按顺序完成，等待激活的操作挡住后面的
        internal void Advance()
        {
            // Progress rises by a fixed 0.1 per call, whatever the scene, so an async load needs
            // at least nine calls before it can activate; Unity's progress follows the real
            // loading.
            if (progress < 0.9f) { progress = Mathf.Min(0.9f, progress + 0.1f); return; }
            if (!allowSceneActivation || Engine.operations[0] != this) return;
            Engine.operations.Remove(this);
            activate?.Invoke();
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects() { return data.roots.ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return data?.handle ?? 0; }
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.scenes.FindAll(s => s != Engine.dontDestroyScene).Count;
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeScene = scene.data;
            return true;
        }
        public static Scene GetSceneByName(string name) { return new Scene(Engine.FindScene(name)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // 与 Unity 一样，场景在本帧结束时才真正载入
            var op = new AsyncOperation { progress = 0.9f, activate = () => Engine.LoadSceneNow(sceneName, mode == LoadSceneMode.Additive) };
            Engine.operations.Add(op);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { activate = () => Engine.LoadSceneNow(sceneName, mode == LoadSceneMode.Additive) };
            Engine.operations.Add(op);
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var s = Engine.FindScene(sceneName);
            if (s == null) return null;
            var op = new AsyncOperation { progress = 0.9f, activate = () => Engine.UnloadNow(s) };
            Engine.operations.Add(op);
            return op;
        }
        // LoadScene 到本帧结束才建好场景：在那之前要移入它的物体留在原处
        public static void MoveGameObjectToScene(GameObject go, Scene scene) { if (scene.IsValid()) Engine.MoveToScene(go, scene.data); }
    }
}
