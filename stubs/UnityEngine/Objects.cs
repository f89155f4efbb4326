// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// only the members the game scripts and the host call. It is not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            // Only a GameObject can be copied in this stub, and instantiateInWorldSpace is
            // ignored. Passing a component throws an InvalidCastException, whereas Unity clones
            // the component's whole GameObject and returns the copied component.
            return ((GameObject)original).Copy(parent, original.name + "(Clone)");
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate(original, parent, true);
        }

        /// <summary>Takes a GameObject and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.transform.Detach();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            EngineHost.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        /// <summary>Active with all its parents, and in the scene (prefabs and destroyed objects are not).</summary>
        public bool activeInHierarchy => active && (transform.parent != null
            ? transform.parent.gameObject.activeInHierarchy : EngineHost.roots.Contains(this));

        /// <summary>
        /// Awake waits for the next EngineHost.Frame in this stub, while Unity calls it at once
        /// when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Once the player runs, a change of activation calls OnEnable or OnDisable down the hierarchy.</summary>
        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy && Time.frameCount > 0)
            {
                Notify(value);
            }
        }

        private void Notify(bool enable)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (enable) behaviour.Enable(); else behaviour.Disable();
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.active).ToList())
            {
                child.gameObject.Notify(enable);
            }
        }

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = new GameObject(copyName) { active = active, tag = tag };
            copy.transform.position = transform.position;
            foreach (Component component in components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, child.gameObject.name);
            }
            copy.transform.parent = parent;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>Holds the hierarchy. A position is kept as set; children do not follow their parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Detach();
                parentTransform = value;
                if (value != null) value.children.Add(this); else EngineHost.roots.Add(gameObject);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only direct children are matched, by exact name; unlike Unity, a path containing '/'
        /// finds nothing.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.Find(c => c.gameObject.name == childName);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this); else EngineHost.roots.Remove(gameObject);
            parentTransform = null;
        }
    }

    /// <summary>
    /// In this stub RectTransform derives from Component, not from Transform as in Unity, so it has
    /// no position or hierarchy of its own.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    /// <summary>
    /// Unity calls the messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable) by name,
    /// whatever their access; so does this stand-in, from EngineHost.
    /// </summary>
    public class MonoBehaviour : Component
    {
        private sealed class Invocation
        {
            public string method;
            public float time;
            public float repeatRate;
        }

        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private readonly List<Invocation> invocations = new List<Invocation>();
        private bool awoken;
        private bool enabledNow;
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then one step each frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever a routine yields is ignored in this stub, so every yield waits exactly one
            // frame, while Unity honours WaitForSeconds and the other yield instructions.
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }

        internal void Enable()
        {
            if (enabledNow) return;
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            enabledNow = true;
            Send("OnEnable");
        }

        internal void Disable()
        {
            if (!enabledNow) return;
            enabledNow = false;
            Send("OnDisable");
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        /// <summary>Calls what is due on the frame clock, then steps each coroutine.</summary>
        internal void RunInvokesAndCoroutines()
        {
            foreach (Invocation invocation in invocations.ToList())
            {
                if (invocation.time > Time.time || !invocations.Contains(invocation)) continue;
                if (invocation.repeatRate > 0) invocation.time += invocation.repeatRate; else invocations.Remove(invocation);
                Send(invocation.method);
            }
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
        }
    }
}
