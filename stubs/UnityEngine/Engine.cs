// stand-in for the Unity engine: the frame loop, scene loading and the few handles the host
// (example/) uses to play the engine's part. No physics and no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // an object outside the scene: never found nor updated, copied by Instantiate
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name, true);
            prefab.AddComponent<Transform>();
            return prefab;
        }

        // one frame of the given length
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                // one disabled or destroyed earlier in this frame is skipped
                if (b.enabled && !b.destroyed)
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                // Remove drops a destroyed owner's coroutines; an inactive owner's stop here
                if (!co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                }
                else if (coroutines.Contains(co) && Time.time >= co.resumeTime)
                {
                    Resume(co);
                }
            }
            if (SceneManager.pending != null)
            {
                LoadScene();
            }
            foreach (GameObject go in destroyQueue.ToList())
            {
                Remove(go);
            }
            destroyQueue.Clear();
        }

        // drops every object, coroutine and pending load, and sets the clock back to 0
        public static void Reset()
        {
            scene.ToList().ForEach(Remove);
            destroyQueue.Clear();
            coroutines.Clear();
            SceneManager.pending = null;
            Time.time = 0;
        }

        static void LoadScene()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject go in scene.Where(g => g.transform.parent is null && !g.dontDestroyOnLoad).ToList())
            {
                Remove(go);
            }
            SceneManager.activeScene.name = name;
            SceneManager.sceneLoaded?.Invoke(name);
        }

        // takes the object and its children out of the scene, leaving its parent
        static void Remove(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled))
                {
                    Call(b, "OnDisable");
                }
            }
            go.transform.parent = null;
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            scene.Remove(go);
            coroutines.RemoveAll(co => ReferenceEquals(co.owner.gameObject, go));
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return Live<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        // components of live, active scene objects
        internal static IEnumerable<T> Live<T>()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Call(b, "Awake");
                if (b.enabled)
                {
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.resumeTime = Time.time + ((co.routine.Current as WaitForSeconds)?.seconds ?? 0);
            if (!coroutines.Contains(co))
            {
                coroutines.Add(co);
            }
        }

        // calls a script's method by name, as the engine does for its messages
        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = methods[key] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null)
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // the host sets the screen size and the mouse position
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct LayerMask
    {
        // the layers as the project's settings give them
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Ground", "Player1", "Player2" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        }
    }
}
