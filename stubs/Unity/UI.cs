// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI): events and UI components that hold their state. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null)
            {
                m_listeners.Add(call);
            }
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_listeners.RemoveAll(d => d.Equals(call));
        }

        public void Invoke()
        {
            // Unlike Unity, which also calls the listeners set in the Inspector, this stub calls
            // only the listeners added with AddListener.
            foreach (Delegate d in m_listeners.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        /// <summary>
        /// This Invoke is internal in the stub, while Unity's UnityEvent&lt;T0&gt;.Invoke is
        /// public.
        /// </summary>
        internal void Invoke(T0 arg0)
        {
            foreach (Delegate d in m_listeners.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public Material material { get; set; }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        [field: SerializeField] public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        [SerializeField] private float m_fillAmount = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        [field: SerializeField] public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            ColorTint,
            SpriteSwap
        }

        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public Graphic targetGraphic { get; set; }
        [field: SerializeField] public Transition transition { get; set; } = Transition.ColorTint;

        // As Unity's editor does, the target graphic defaults to the object's own one.
        protected override void Awake()
        {
            if (targetGraphic == null)
            {
                targetGraphic = GetComponent<Graphic>();
            }
        }

        // Not interactable when switched off, or when a CanvasGroup above says so.
        internal bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            for (Transform t = transform; (object)t != null; t = t.m_parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// In Unity these pointer handlers update the pressed and highlighted state and run the
        /// transition; in this stub they do nothing.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_onClick; } }

        // A click calls onClick when the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The stub ignores eventData, while Unity's Button reacts only to the left pointer
            // button.
            if (IsAlive(this) && enabled && gameObject.activeInHierarchy && IsInteractable())
            {
                m_onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn here only stores the value, while Unity's Toggle also calls onValueChanged
        /// and informs its toggle group.
        /// </summary>
        [field: SerializeField] public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_value;
        [SerializeField] private SliderEvent m_onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_onValueChanged; } }

        // Unity's default range is 0 to 1; a change calls onValueChanged.
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_value)
                {
                    return;
                }
                m_value = v;
                m_onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_value;

        public float value
        {
            get { return m_value; }
            // Unity's Scrollbar also calls onValueChanged when the value changes; this stub has no
            // such event.
            set { m_value = Mathf.Clamp01(value); }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_text = text;
            }

            public string text { get { return m_text; } }
        }

        [SerializeField] private List<OptionData> m_options = new List<OptionData>();
        [SerializeField] private int m_value;

        public List<OptionData> options { get { return m_options; } }

        public int value
        {
            get { return m_value; }
            set { m_value = Math.Max(0, Math.Min(value, m_options.Count - 1)); }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                m_options.Add(new OptionData(s));
            }
        }

        public void ClearOptions()
        {
            m_options.Clear();
            m_value = 0;
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class CanvasScaler : UIBehaviour
    {
    }

    public class GridLayoutGroup : UIBehaviour
    {
    }
}
