// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the controls keep their state;
// a button click runs its onClick listeners; ExecuteEvents reaches the pointer handlers of a GameObject's components,
// and the input module sends them the mouse's pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time, and persistent ones (wired like the inspector does) that a clone keeps.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        /// <summary>Wires a method by name on a target object, as the inspector does; clones point it at their copy of the target.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) => persistent.Add((target, method, arg));
        public int GetPersistentEventCount() => persistent.Count;
        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent) copy.persistent.Add((map.TryGetValue(p.target, out Object t) ? t : p.target, p.method, p.arg));
            return copy;
        }
        protected void InvokePersistent(object eventArg)
        {
            foreach (var p in persistent.ToArray())
            {
                if (!p.target) continue;
                // A call wired with an argument takes it; one wired without takes the event's data if it fits, else nothing.
                object arg = p.arg ?? eventArg;
                MethodInfo m = Find(p.target, p.method, arg);
                if (m == null && p.arg == null && arg != null) m = Find(p.target, p.method, arg = null);
                if (m == null) { Debug.LogError("Missing handler " + p.method + " on " + p.target.name); continue; }
                try { m.Invoke(p.target, arg == null ? null : new[] { arg }); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            }
        }
        static MethodInfo Find(Object target, string name, object arg)
        {
            foreach (MethodInfo x in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] ps = x.GetParameters();
                if (x.Name == name && ps.Length == (arg == null ? 0 : 1) && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) return x;
            }
            return null;
        }
    }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { InvokePersistent(null); foreach (UnityAction a in listeners.ToArray()) a(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { InvokePersistent(arg); foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { public bool IsActive() => isActiveAndEnabled; }
    public class EventSystem : UIBehaviour
    {
        static EventSystem currentField;
        /// <summary>
        /// When no EventSystem has been assigned, this stub searches the scene with
        /// FindObjectOfType. Unity's getter does no search: it returns the first enabled
        /// EventSystem, or null.
        /// </summary>
        public static EventSystem current { get => currentField ? currentField : FindObjectOfType<EventSystem>(); set => currentField = value; }
    }
    /// <summary>Turns the mouse into pointer events, as Unity's input module does: the topmost raycast-target Graphic under
    /// Input.mousePosition and its parents get enter and exit as the pointer comes and goes, and a press and release over the
    /// same click handler clicks it. The overlay canvas's units are the screen's pixels.</summary>
    public class StandaloneInputModule : UIBehaviour
    {
        GameObject hovered, pressed;

        /// <summary>
        /// Runs from the module's own Update, so it works with no EventSystem component; in Unity,
        /// the EventSystem's Update drives its current input module.
        /// </summary>
        void Update()
        {
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            GameObject over = null; string top = null;
            foreach (UI.Graphic g in FindObjectsOfType(typeof(UI.Graphic)))
            {
                RectTransform rt = g.rectTransform; Rect r = rt.rect; Vector3 p = rt.InverseTransformPoint(Input.mousePosition);
                if (!g.raycastTarget || !g.isActiveAndEnabled || p.x < r.x || p.y < r.y || p.x > r.x + r.width || p.y > r.y + r.height) continue;
                string order = "";
                for (Transform t = rt; t != null; t = t.parent) order = t.GetSiblingIndex().ToString("D5") + "." + order;
                // Unity finds the hit through each canvas's GraphicRaycaster, by sort order and
                // depth. This stub takes the graphic whose path of five-digit sibling indices
                // sorts highest: a later sibling beats an earlier one, and a child beats its
                // parent ("00000.00001.00004." sorts after "00000.00001."). On equal paths the
                // graphic found last wins.
                if (top == null || string.CompareOrdinal(order, top) >= 0) { over = g.gameObject; top = order; }
            }
            if (over != hovered)
            {
                List<GameObject> left = Chain(hovered), entered = Chain(over);
                foreach (GameObject go in left) if (!entered.Contains(go)) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
                foreach (GameObject go in entered) if (!left.Contains(go)) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
                hovered = over;
            }
            if (Input.GetMouseButtonDown(0)) pressed = ClickHandler(over);
            if (Input.GetMouseButtonUp(0))
            {
                if (pressed != null && pressed == ClickHandler(over)) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
                pressed = null;
            }
        }

        static List<GameObject> Chain(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }
        static GameObject ClickHandler(GameObject go) => Chain(go).Find(c => c.GetComponents<Component>().Any(h => h is IPointerClickHandler));
    }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public int clickCount = 1;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, e) => h.OnPointerExit((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, e) => h.OnPointerClick((PointerEventData)e);
        /// <summary>Calls the handler on each active component of target that implements it; true when one did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && !(c is Behaviour b && !b.enabled)) { functor(h, data); any = true; }
            return any;
        }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerClick }
    /// <summary>Runs the callbacks wired to each pointer event, as the inspector's Event Trigger does.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Run(EventTriggerType t, BaseEventData e) { foreach (Entry en in triggers) if (en.eventID == t) en.callback.Invoke(e); }
        public void OnPointerEnter(PointerEventData e) => Run(EventTriggerType.PointerEnter, e);
        public void OnPointerExit(PointerEventData e) => Run(EventTriggerType.PointerExit, e);
        public void OnPointerClick(PointerEventData e) => Run(EventTriggerType.PointerClick, e);
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        /// <summary>
        /// Unity's image getter returns only targetGraphic as Image; this stub also falls back to
        /// an Image on the same object.
        /// </summary>
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>A click reaches the listeners only while the button is interactable, as in Unity.</summary>
        public void OnPointerClick(PointerEventData e) { if (IsInteractable()) onClick.Invoke(); }
    }
    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : Events.UnityEvent<float> { }
        float valueField;
        public float size = 0.2f;
        public int numberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        /// <summary>
        /// numberOfSteps is ignored here; Unity's Scrollbar rounds value to the nearest step when
        /// numberOfSteps is above one.
        /// </summary>
        public float value { get => valueField; set { float v = Mathf.Clamp01(value); if (v == valueField) return; valueField = v; onValueChanged.Invoke(v); } }
    }
}
