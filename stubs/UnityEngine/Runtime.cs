// Stand-in for the Unity engine (UnityEngine), which cannot run here: time, input, cursor, log,
// application paths, resources and scene loading. Art is missing, so a sprite or animator
// controller asked of Resources is a blank placeholder named after its path; prefabs are the ones
// the host registered with Engine.Prefab, and an unknown path gives null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>The frame time times timeScale.</summary>
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
    }

    public enum KeyCode { B, E, Q, R, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Host: the key goes down; GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);

        internal static void EndFrame() => down.Clear();
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Application
    {
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        /// <summary>Set by Quit and OpenURL for the host to read.</summary>
        public static bool quitRequested;
        public static string openedURL;

        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedURL = url;
    }

    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class AsyncOperation
    {
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            completed?.Invoke(this);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(GameObject))
            {
                Engine.prefabs.TryGetValue(path, out GameObject prefab);
                return prefab is T ? prefab as T : prefab?.GetComponent<T>();
            }
            var placeholder = (T)Activator.CreateInstance(typeof(T));
            placeholder.name = path;
            return placeholder;
        }

        /// <summary>The request completes, and fires completed, at the start of the next frame.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { asset = Load<T>(path) };
            Engine.loads.Add(request);
            return request;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Destroys what DontDestroyOnLoad does not keep, then the host builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static Scene GetSceneAt(int index) => new Scene { name = Engine.sceneName };
    }
}
