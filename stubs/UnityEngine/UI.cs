// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics,
// controls, events and the pointer raycast.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private static readonly Material defaultMaterial = new Material { name = "Default UI Material" };
        private Material ownMaterial;

        public Color color = Color.white;
        /// <summary>Without a material of its own, the shared white default.</summary>
        public Material material
        {
            get { return ownMaterial ?? defaultMaterial; }
            set { ownMaterial = value; }
        }
        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool on;

        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
        /// <summary>A change fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        private int chosen;

        public List<OptionData> options = new List<OptionData>();
        public Events.UnityEvent<int> onValueChanged = new Events.UnityEvent<int>();
        /// <summary>Kept within the options; a change fires onValueChanged.</summary>
        public int value
        {
            get { return chosen; }
            set
            {
                int v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (chosen == v) return;
                chosen = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls are the inspector's wiring: a target, a method name and fixed arguments.
    /// A copy of the object keeps them, aimed at the copy's parts; runtime listeners are not copied.
    /// </summary>
    public abstract class UnityEventBase
    {
        private List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();
        protected List<Delegate> runtime = new List<Delegate>();

        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            persistent.Add((target, methodName, args));
        }

        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToList())
            {
                Engine.Call(call.target, call.method, call.args);
            }
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out Object t) ? t : p.target, p.method, p.args)).ToList();
            copy.runtime = new List<Delegate>();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            runtime.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in runtime.ToList()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            runtime.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in runtime.ToList()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The event system argument is dropped in this stub; in Unity the event data keeps a
        /// reference to it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        /// <summary>
        /// Here current is one fixed instance that is never null; in Unity it is the scene's active
        /// EventSystem component, and null when there is none.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Every active UI graphic whose rect, centred on its position, holds the point.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unity gathers hits through the scene's raycasters and sorts them front to back; this
            // stub adds each matching graphic in the order of Engine.objects, unsorted.
            foreach (Graphic g in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Graphic>()).Where(g => g != null && g.enabled))
            {
                Vector2 d = (Vector2)g.transform.position - eventData.position;
                Vector2 size = g.rectTransform.sizeDelta;
                if (Math.Abs(d.x) * 2 <= size.x && Math.Abs(d.y) * 2 <= size.y)
                {
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}
