// Stand-in for the Unity engine (see README): UnityEngine.Events, UnityEngine.EventSystems and
// the UnityEngine.UI components the project uses. They hold their state and react to the
// pointer events the host sends; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent listeners are the ones the inspector adds; they run first and stay through
    /// RemoveAllListeners, which drops only those added at runtime.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;
        public string GetPersistentMethodName(int index) => persistent[index].Method.Name;
        public Object GetPersistentTarget(int index) => persistent[index].Target as Object;
        public void RemoveAllListeners() => runtime.Clear();

        protected void Add(Delegate call) => runtime.Add(call);
        protected void Remove(Delegate call) => runtime.RemoveAll(d => d.Equals(call));
        protected IEnumerable<Delegate> Calls() => persistent.Concat(runtime).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    /// <summary>One press of the pointer; the host sends its click only while eligibleForClick.</summary>
    public class PointerEventData : BaseEventData
    {
        public bool eligibleForClick { get; set; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, e) => h.OnPointerExit((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler => (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler => (h, e) => h.OnEndDrag((PointerEventData)e);

        /// <summary>
        /// Sends the event to the handlers on the nearest object, from root up its parents, that
        /// has an active one; returns that object, or null when none took it.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var handlers = t.gameObject.GetComponents<T>();
                if (handlers.Length == 0) continue;
                foreach (var handler in handlers)
                {
                    try { callbackFunction(handler, eventData); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return t.gameObject;
            }
            return null;
        }
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int left;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>A click runs onClick when the button is active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The event data is ignored here, so any click counts; Unity's Button ignores clicks by
        /// any button other than the left one.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// A plain field in this stub, so a click flips it without firing anything; Unity's Toggle
        /// invokes onValueChanged from its isOn setter and also answers only the left button.
        /// </summary>
        public bool isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && interactable) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        /// <summary>Fired when the user ends an edit (the host's "type" command).</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>A new value fires onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            // Any int is stored and announced here, even with no options; Unity's Dropdown clamps
            // the value to the indexes of its options.
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }
}
