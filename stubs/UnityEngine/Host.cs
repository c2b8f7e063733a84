// Stand-in for the Unity player's own part, for the example host only: the scene's objects, the
// frames with their life cycle, input for the next frame, prefabs and the prefs file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static readonly List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static List<KeyCode> pressed = new List<KeyCode>();
        static Touch[] nextTouches = new Touch[0];

        public static void Frame(float seconds)
        {
            Time.time += seconds;
            Input.keys = pressed;
            Input.touches = nextTouches;
            pressed = new List<KeyCode>();
            nextTouches = new Touch[0];

            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            // Awake runs on the first frame an object is active, not when the component is added
            // as in Unity, and every Awake of a frame comes before any Start.
            foreach (MonoBehaviour behaviour in live.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started && Running(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live.Where(Running))
                Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target != null)
                    Call(invoke.target, invoke.method);
            }
            Input.keys.Clear();
            Input.touches = new Touch[0];
        }

        public static void Unload()
        {
            foreach (GameObject gameObject in objects.ToList())
                Object.Destroy(gameObject);
            invokes.Clear();
            pressed.Clear();
            nextTouches = new Touch[0];
            quit = false;
        }

        public static void Press(KeyCode key) => pressed.Add(key);
        public static void SetTouches(params Touch[] touches) => nextTouches = touches;

        public static void Register(string path, GameObject prefab)
        {
            objects.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static void OpenPrefs(string path) => PlayerPrefs.Open(path);

        static bool Running(MonoBehaviour behaviour) => behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
