// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics
// with a colour, texts, images, buttons, input fields and sliders; events with runtime listeners and
// scene-set ones (a target and a method name) that Instantiate keeps; pointer and drag handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Each event keeps a runtime delegate and a list of scene-set (target, method, argument)
    /// calls. Invoke runs the delegate first, then each scene-set call through EngineLoop.Call.
    /// Instantiate copies only the scene-set calls and points them into the copy. InputField and
    /// Slider raise onValueChanged only when the value differs.
    /// </summary>
    public class UnityEventBase
    {
        internal Delegate runtime;
        List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        /// <summary>A listener set in the scene: calls method on target, with the argument if one is given.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null) => calls.Add((target, method, argument));

        public void RemoveAllListeners() => runtime = null;

        internal UnityEventBase Clone(Func<object, object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.runtime = null;
            copy.calls = calls.Select(c => ((Object)map(c.target), c.method, c.argument)).ToList();
            return copy;
        }

        protected void InvokePersistent()
        {
            foreach (var (target, method, argument) in calls.ToArray())
                EngineLoop.Call(target, method, argument == null ? new object[0] : new[] { argument });
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) => runtime = Delegate.Combine(runtime, call);

        public void Invoke()
        {
            (runtime as Action)?.Invoke();
            InvokePersistent();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(Action<T> call) => runtime = Delegate.Combine(runtime, call);

        public void Invoke(T value)
        {
            (runtime as Action<T>)?.Invoke(value);
            InvokePersistent();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Transform rectTransform => transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>A control whose value change (only a change) calls onValueChanged.</summary>
    public class ValueControl<T> : Selectable
    {
        [SerializeField] protected T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected void Set(T value)
        {
            if (Equals(current, value)) return;
            current = value;
            onValueChanged.Invoke(value);
        }
    }

    public class InputField : ValueControl<string>
    {
        public string text { get => current; set => Set(value); }
    }

    public class Slider : ValueControl<float>
    {
        /// <summary>
        /// Unlike Unity's Slider, the value is not clamped to a minimum and maximum.
        /// </summary>
        public float value { get => current; set => Set(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
