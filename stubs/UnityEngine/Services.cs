// Part of the plain stand-in for the Unity engine (see README.md): time, input, cursor, log, prefs,
// sound (nothing is heard), UI and scene loading. The state behind them is in Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape = 27, Space = 32, LeftShift = 304 }

    public static class Input
    {
        /// <summary>
        /// A name never set gives 0, and values are never smoothed, unlike Unity, which smooths
        /// keyboard axes and throws for an axis missing from the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>
        /// Only Jump, read from Space, is known; any other name gives false, where Unity throws.
        /// </summary>
        public static bool GetButton(string buttonName) => buttonName == "Jump" && GetKey(KeyCode.Space);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws here, unlike Unity, which logs Null.
        /// </summary>
        public static void Log(object message) { Engine.Print(message.ToString()); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>The host ends the program after the current step.</summary>
        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
        public static float GetFloat(string key, float defaultValue) => Engine.prefs.TryGetValue(key, out float value) ? value : defaultValue;
        public static void SetFloat(string key, float value) { Engine.prefs[key] = value; }
    }

    /// <summary>A blank placeholder: a name and no samples.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public float volume { get => level; set => level = Mathf.Clamp(value, 0f, 1f); }
        public bool isPlaying { get; private set; }
        /// <summary>For the host to show: the clip last played by PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, with or without a clip, unlike Unity, where it ends
        /// with a non-looping clip.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>For the host to read back.</summary>
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and true returned, unlike Unity, which returns false for a
            // parameter the mixer does not expose.
            values[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to min..max; the listeners hear only a change.</summary>
        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) return;
                current = clamped;
                foreach (Action<float> listener in onValueChanged.listeners) listener(clamped);
            }
        }

        public class SliderEvent
        {
            internal readonly List<Action<float>> listeners = new List<Action<float>>();
            public void AddListener(Action<float> call) { listeners.Add(call); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    /// <summary>Loads happen at the end of the current frame; see Engine.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene
        {
            name = Engine.activeScene < 0 ? null : Engine.scenes[Engine.activeScene].name,
            buildIndex = Engine.activeScene
        };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Count)
                Engine.pending = sceneBuildIndex;
            else
                Debug.LogError("Scene with build index " + sceneBuildIndex + " is not in the build.");
        }

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(scene => scene.name == sceneName);
            if (index < 0)
                Debug.LogError("Scene '" + sceneName + "' is not in the build.");
            else
                Engine.pending = index;
        }

        internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
        internal static void ClearListeners() { sceneLoaded = null; }
    }
}
