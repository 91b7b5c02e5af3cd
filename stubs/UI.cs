// Stand-in for the engine API: UI widgets, events and pointer handlers, written for this
// project's scripts. Nothing is rendered; each widget keeps what it was told so the host can read it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Dropdown : ValueWidget<int>
    {
    }

    public class Slider : ValueWidget<float>
    {
    }

    /// <summary>A widget whose value, when set to another one, raises onValueChanged with it.</summary>
    public abstract class ValueWidget<T> : MonoBehaviour
    {
        private T held;

        public T value
        {
            get { return held; }
            set
            {
                // No clamping happens here, unlike Unity, where a Slider keeps its value between
                // its min and max and a Dropdown within its option indices.
                if (EqualityComparer<T>.Default.Equals(value, held))
                    return;
                held = value;
                onValueChanged.Invoke(value);
            }
        }

        public UnityEvent<T> onValueChanged { get; } = new UnityEvent<T>();
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal UnityEvent Copy()
        {
            UnityEvent copy = new UnityEvent();
            copy.listeners.AddRange(listeners);
            return copy;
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
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
