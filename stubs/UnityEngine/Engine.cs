// Stand-in for the Unity engine: the frame loop, lifecycle, time, input and scene loading that the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static bool building;
        static long frames;

        // Builds a scene or prefabs: Awake waits until all of it is there.
        public static void Build(Action build)
        {
            building = true;
            build();
            building = false;
            foreach(GameObject g in live.ToList())
            {
                Awaken(g);
            }
        }

        // Takes an object and its children out of the scene: no lifecycle, not found.
        public static GameObject Prefab(GameObject go)
        {
            foreach(Transform t in go.GetComponentsInChildren<Transform>())
            {
                live.Remove(t.gameObject);
            }
            return go;
        }

        internal static void Awaken(GameObject go)
        {
            foreach(MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if(!building && !b.awoken && live.Contains(b.gameObject))
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        static void Call(MonoBehaviour b, string method)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }

        // One frame: Start where due, every FixedUpdate, every Update, then destroyed objects go.
        public static void Frame()
        {
            Time.time = (float)(++frames * (double)Time.deltaTime);
            Input.down = new HashSet<KeyCode>(Input.held.Except(Input.before));
            Input.up = new HashSet<KeyCode>(Input.before.Except(Input.held));
            Input.before = new HashSet<KeyCode>(Input.held);
            MonoBehaviour[] all = Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).Where(b => b.enabled).ToArray();
            foreach(MonoBehaviour b in all.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach(MonoBehaviour b in all)
            {
                Call(b, "FixedUpdate");
            }
            foreach(MonoBehaviour b in all)
            {
                Call(b, "Update");
            }
            foreach(GameObject g in destroyed)
            {
                Prefab(g);
                g.transform.parent = null;
            }
            destroyed.Clear();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 0.02f;
    }

    public enum KeyCode { RightArrow, UpArrow, LeftArrow, DownArrow, A, Z, LeftShift, Space, F5 }

    public static class Input
    {
        // The keys that the host holds down; the edges are taken at the start of each frame.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // What the host registers as each scene's content.
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static void LoadScene(int index)
        {
            Engine.live.Clear();
            Engine.Build(scenes[index]);
        }
    }
}
