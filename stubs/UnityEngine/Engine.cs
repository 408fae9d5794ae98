// Part of the plain stand-in for the Unity engine (see README.md): the host side, not Unity's
// surface. The scenes in build order, one frame at a time, the input, serialized fields, a reset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The scenes in build order, each a name and the code that builds its GameObjects.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly Dictionary<string, float> prefs = new Dictionary<string, float>();
        /// <summary>Every line that Debug printed.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static int frame, activeScene = -1, pending = -1;
        static HashSet<(CharacterController, Collider)> inside = new HashSet<(CharacterController, Collider)>();

        /// <summary>Holds or lets go of a key; GetKeyDown sees it in the next frame only.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) keys.Remove(key);
            else if (keys.Add(key)) keysDown.Add(key);
        }

        /// <summary>Sets a field by name, private or public, as the scene loader does.</summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, AnyInstance).SetValue(target, value);
        }

        public static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (!gameObject.Kept) gameObject.Remove();
            activeScene = buildIndex;
            pending = -1;
            scenes[buildIndex].build();
            AwakeAll();
            SceneManager.RaiseLoaded();
        }

        /// <summary>One frame of the given unscaled length.</summary>
        public static void Step(float seconds)
        {
            frame++;
            AwakeAll();
            foreach (MonoBehaviour script in Scripts())
                if (!script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }

            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Triggers();

            foreach (MonoBehaviour script in Scripts())
                if (script.started && script.enabled && script.gameObject.activeInHierarchy) Call(script, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (coroutine.Ready) coroutine.Resume();
            }

            if (pending >= 0) Load(pending);
            keysDown.Clear();
        }

        /// <summary>All objects gone; time, input, cursor and prefs back to their start.</summary>
        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            axes.Clear();
            prefs.Clear();
            log.Clear();
            coroutines.Clear();
            keys.Clear();
            keysDown.Clear();
            inside.Clear();
            SceneManager.ClearListeners();
            quit = false;
            frame = 0;
            activeScene = pending = -1;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            log.Add(line);
        }

        internal static void Call(MonoBehaviour script, string method, params object[] arguments)
        {
            script.GetType().GetMethod(method, AnyInstance)?.Invoke(script, arguments.Length == 0 ? null : arguments);
        }

        static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        static void AwakeAll()
        {
            foreach (MonoBehaviour script in Scripts())
                if (!script.awoken && script.gameObject.activeInHierarchy)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
        }

        /// <summary>OnTriggerEnter when a controller comes inside a trigger's box.</summary>
        static void Triggers()
        {
            var now = new HashSet<(CharacterController, Collider)>();
            foreach (CharacterController controller in objects.SelectMany(o => o.GetComponents<CharacterController>()).ToList())
                foreach (Collider trigger in objects.SelectMany(o => o.GetComponents<Collider>()).ToList())
                {
                    GameObject owner = trigger.gameObject;
                    if (owner == controller.gameObject || !trigger.isTrigger || !trigger.enabled || !controller.enabled
                        || !owner.activeInHierarchy || !controller.gameObject.activeInHierarchy
                        || !trigger.Contains(controller.transform.position) || !now.Add((controller, trigger))
                        || inside.Contains((controller, trigger)))
                        continue;
                    // Only the trigger's own scripts get OnTriggerEnter here; Unity also sends it
                    // to the scripts on the entering controller's object.
                    foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>())
                        Call(script, "OnTriggerEnter", controller);
                }
            inside = now;
        }
    }
}
