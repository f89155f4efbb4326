// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the
// members the game scripts and the host call. Nothing is drawn; a click is the host invoking onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(l => l());
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            listeners.ForEach(l => l(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class RawImage : Component
    {
        public Texture2D texture;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A copy gets its own event, with the listeners the original had.</summary>
        internal override Component CopyTo(GameObject owner)
        {
            Button copy = (Button)base.CopyTo(owner);
            copy.onClick = new UnityEvent();
            copy.onClick.listeners.AddRange(onClick.listeners);
            return copy;
        }
    }

    public class Scrollbar : Component
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Nothing is drawn, so no UI lies under a finger.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
