// stand-in for the Unity engine: objects, components and coroutines, with only the members the
// scripts call. Lifecycle methods are private in the scripts, so they are called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object compares equal to null, as in the engine
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // copies a prefab, with its children, components and their field values, into the scene
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Transform t in copy.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.activeInHierarchy)
                {
                    t.gameObject.components.ForEach(Engine.Wake);
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name, false);
            copy.layer = original.layer;
            copy.tag = original.tag;
            copy.active = original.active;
            foreach (Component c in original.components)
            {
                // This is a shallow clone, so fields and lists still point at the original's
                // objects. Unity's Instantiate copies serialized lists and remaps references
                // inside the copied hierarchy to the copies.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is Transform t)
                {
                    copy.transform = t;
                    t.children = new List<Transform>();
                    t.parentTransform = parent;
                    parent?.children.Add(t);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        // the object goes at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here: a component fails the cast and throws. Unity's
            // Destroy also removes a single component.
            Engine.destroyQueue.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool dontDestroyOnLoad;

        public GameObject(string name) : this(name, false)
        {
            AddComponent<Transform>();
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            if (!prefab)
            {
                Engine.scene.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity's SetActive also runs OnEnable or OnDisable on the
            // object's scripts.
            active = value;
        }

        // a UI object's transform is its RectTransform: adding one replaces the Transform
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { name = name, gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (!prefab && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live<Transform>().Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it runs no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // runs the routine to its first yield now; the frame loop resumes it
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(co => ReferenceEquals(co.owner, this));
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a transform leaves its children where they are, whereas
        /// Unity moves children with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
