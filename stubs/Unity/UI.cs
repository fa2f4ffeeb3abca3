// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI): events and UI components that hold their state. Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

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

        internal void Remove(Delegate call)
        {
            m_listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return 0;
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
            Remove(call);
        }

        public void Invoke()
        {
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

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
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
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if ((object)current == null || current == null)
            {
                current = this;
            }
        }

        protected override void OnDisable()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
            base.OnDisable();
        }
    }

    public abstract class AbstractEventData
    {
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }

        public void Reset()
        {
            used = false;
        }
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData()
        {
        }

        public BaseEventData(EventSystem eventSystem)
        {
        }

        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData()
        {
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerPress { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_color = Color.white;
        [SerializeField] private Material m_material;
        [SerializeField] private bool m_raycastTarget = true;

        public virtual Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public virtual Material material
        {
            get { return m_material; }
            set { m_material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_raycastTarget; }
            set { m_raycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = m_color;
            c.a = alpha;
            m_color = c;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            m_color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_color.a);
        }

        public virtual void SetAllDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_maskable = true;

        public bool maskable
        {
            get { return m_maskable; }
            set { m_maskable = value; }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private int m_fontSize = 14;
        [SerializeField] private bool m_supportRichText = true;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public bool supportRichText
        {
            get { return m_supportRichText; }
            set { m_supportRichText = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField] private Sprite m_sprite;
        [SerializeField] private Sprite m_overrideSprite;
        [SerializeField] private float m_fillAmount = 1f;
        [SerializeField] private Type m_type;
        [SerializeField] private bool m_preserveAspect;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Sprite overrideSprite
        {
            get { return m_overrideSprite != null ? m_overrideSprite : m_sprite; }
            set { m_overrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }

        public Type type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public bool preserveAspect
        {
            get { return m_preserveAspect; }
            set { m_preserveAspect = value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_texture;
        [SerializeField] private Rect m_uvRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }

        public Rect uvRect
        {
            get { return m_uvRect; }
            set { m_uvRect = value; }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        [SerializeField] private bool m_interactable = true;
        [SerializeField] private Graphic m_targetGraphic;
        [SerializeField] private Transition m_transition = Transition.ColorTint;

        public bool interactable
        {
            get { return m_interactable; }
            set { m_interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_targetGraphic; }
            set { m_targetGraphic = value; }
        }

        public Transition transition
        {
            get { return m_transition; }
            set { m_transition = value; }
        }

        public Image image
        {
            get { return m_targetGraphic as Image; }
            set { m_targetGraphic = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_targetGraphic == null)
            {
                m_targetGraphic = GetComponent<Graphic>();
            }
        }

        // Not interactable when switched off, or when a CanvasGroup above says so.
        public virtual bool IsInteractable()
        {
            if (!m_interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.interactable)
                    {
                        return false;
                    }
                    stop |= g.ignoreParentGroups;
                }
                if (stop)
                {
                    break;
                }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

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

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_onClick; }
            set { m_onClick = value; }
        }

        private void Press()
        {
            if (IsActive() && IsInteractable())
            {
                m_onClick.Invoke();
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_isOn;
        [SerializeField] private ToggleEvent m_onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                m_onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_isOn = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            OnPointerClick(null);
        }
    }

    public class InputField : Selectable, ISubmitHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_text = "";
        [SerializeField] private int m_characterLimit;
        [SerializeField] private Text m_textComponent;
        [SerializeField] private Graphic m_placeholder;
        [SerializeField] private SubmitEvent m_onEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_onValueChanged = new OnChangeEvent();
        private bool m_focused;

        public string text
        {
            get { return m_text; }
            set
            {
                string v = value ?? "";
                if (m_characterLimit > 0 && v.Length > m_characterLimit)
                {
                    v = v.Substring(0, m_characterLimit);
                }
                if (v == m_text)
                {
                    return;
                }
                m_text = v;
                if (m_textComponent != null)
                {
                    m_textComponent.text = v;
                }
                m_onValueChanged.Invoke(v);
            }
        }

        public int characterLimit
        {
            get { return m_characterLimit; }
            set { m_characterLimit = value; }
        }

        public Text textComponent
        {
            get { return m_textComponent; }
            set { m_textComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_placeholder; }
            set { m_placeholder = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_onEndEdit; }
            set { m_onEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

        public bool isFocused
        {
            get { return m_focused; }
        }

        public void SetTextWithoutNotify(string value)
        {
            m_text = value ?? "";
        }

        public void ActivateInputField()
        {
            m_focused = true;
        }

        public void DeactivateInputField()
        {
            if (m_focused)
            {
                m_focused = false;
                m_onEndEdit.Invoke(m_text);
            }
        }

        // Stands for the player confirming the text: editing ends with onEndEdit.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_focused = true;
                DeactivateInputField();
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_minValue;
        [SerializeField] private float m_maxValue = 1f;
        [SerializeField] private bool m_wholeNumbers;
        [SerializeField] private float m_value;
        [SerializeField] private SliderEvent m_onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

        public float minValue
        {
            get { return m_minValue; }
            set { m_minValue = value; Set(m_value, true); }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; Set(m_value, true); }
        }

        public bool wholeNumbers
        {
            get { return m_wholeNumbers; }
            set { m_wholeNumbers = value; Set(m_value, true); }
        }

        public virtual float value
        {
            get { return m_value; }
            set { Set(value, true); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_minValue, m_maxValue) ? 0f : Mathf.InverseLerp(m_minValue, m_maxValue, m_value); }
            set { this.value = Mathf.Lerp(m_minValue, m_maxValue, value); }
        }

        public void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        private void Set(float input, bool notify)
        {
            float v = m_minValue <= m_maxValue ? Mathf.Clamp(input, m_minValue, m_maxValue) : Mathf.Clamp(input, m_maxValue, m_minValue);
            if (m_wholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (v == m_value)
            {
                return;
            }
            m_value = v;
            if (notify)
            {
                m_onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_value;
        [SerializeField] private float m_size = 0.2f;
        [SerializeField] private int m_numberOfSteps;
        [SerializeField] private ScrollEvent m_onValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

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

        public float size
        {
            get { return m_size; }
            set { m_size = Mathf.Clamp01(value); }
        }

        public int numberOfSteps
        {
            get { return m_numberOfSteps; }
            set { m_numberOfSteps = value; }
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_text;
            [SerializeField] private Sprite m_image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_text = text;
            }

            public OptionData(Sprite image)
            {
                m_image = image;
            }

            public OptionData(string text, Sprite image)
            {
                m_text = text;
                m_image = image;
            }

            public string text
            {
                get { return m_text; }
                set { m_text = value; }
            }

            public Sprite image
            {
                get { return m_image; }
                set { m_image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private List<OptionData> m_options = new List<OptionData>();
        [SerializeField] private int m_value;
        [SerializeField] private Text m_captionText;
        [SerializeField] private DropdownEvent m_onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_options; }
            set { m_options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

        public Text captionText
        {
            get { return m_captionText; }
            set { m_captionText = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, m_options.Count - 1));
                if (v == m_value)
                {
                    return;
                }
                m_value = v;
                RefreshShownValue();
                m_onValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(int input)
        {
            m_value = Mathf.Clamp(input, 0, Math.Max(0, m_options.Count - 1));
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                m_options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            m_options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options)
        {
            foreach (Sprite s in options)
            {
                m_options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_options.Clear();
            m_value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_captionText != null)
            {
                m_captionText.text = m_value < m_options.Count && m_options[m_value].text != null ? m_options[m_value].text : "";
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_content;
        [SerializeField] private RectTransform m_viewport;
        [SerializeField] private bool m_horizontal = true;
        [SerializeField] private bool m_vertical = true;
        [SerializeField] private Vector2 m_normalizedPosition;
        [SerializeField] private ScrollRectEvent m_onValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_content; }
            set { m_content = value; }
        }

        public RectTransform viewport
        {
            get { return m_viewport; }
            set { m_viewport = value; }
        }

        public bool horizontal
        {
            get { return m_horizontal; }
            set { m_horizontal = value; }
        }

        public bool vertical
        {
            get { return m_vertical; }
            set { m_vertical = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_onValueChanged; }
            set { m_onValueChanged = value; }
        }

        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get { return m_normalizedPosition; }
            set
            {
                if (value == m_normalizedPosition)
                {
                    return;
                }
                m_normalizedPosition = value;
                m_onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, m_normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_normalizedPosition.y; }
            set { normalizedPosition = new Vector2(m_normalizedPosition.x, value); }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        [SerializeField] private ScaleMode m_uiScaleMode;
        [SerializeField] private float m_scaleFactor = 1f;
        [SerializeField] private Vector2 m_referenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_matchWidthOrHeight;

        public ScaleMode uiScaleMode
        {
            get { return m_uiScaleMode; }
            set { m_uiScaleMode = value; }
        }

        public float scaleFactor
        {
            get { return m_scaleFactor; }
            set { m_scaleFactor = Math.Max(0.01f, value); }
        }

        public Vector2 referenceResolution
        {
            get { return m_referenceResolution; }
            set { m_referenceResolution = value; }
        }

        public float matchWidthOrHeight
        {
            get { return m_matchWidthOrHeight; }
            set { m_matchWidthOrHeight = value; }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_spacing;

        public float spacing
        {
            get { return m_spacing; }
            set { m_spacing = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        [SerializeField] private Vector2 m_cellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_spacing;
        [SerializeField] private Constraint m_constraint;
        [SerializeField] private int m_constraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_cellSize; }
            set { m_cellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_spacing; }
            set { m_spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_constraint; }
            set { m_constraint = value; }
        }

        public int constraintCount
        {
            get { return m_constraintCount; }
            set { m_constraintCount = Math.Max(1, value); }
        }
    }
}
