// Stands in for UnityEngine.UI: graphics, selectables and layout components (state and events only, no drawing or layout).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public virtual Texture mainTexture => null;
        public virtual void SetNativeSize() { }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
        [SerializeField] float m_Fill = 1;
        public override Texture mainTexture => m_Sprite?.texture;
        public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => m_Texture;
        public override void SetNativeSize() { if (m_Texture != null) rectTransform.sizeDelta = new Vector2(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height); }
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public float lineSpacing = 1;
        public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
        string Plain => System.Text.RegularExpressions.Regex.Replace(m_Text, "<[^>]*>", "");
        float Width(string line) => line.Sum(c => c < 128 ? fontSize * 0.5f : fontSize);
        /// <summary>
        /// Width is estimated rather than measured from the font as Unity does: tags are stripped,
        /// each ASCII character counts as half the font size and any other character as a full one,
        /// so "Hi" at size 14 gives 14.
        /// </summary>
        public virtual float preferredWidth => Plain.Split('\n').Select(Width).DefaultIfEmpty(0).Max();
        /// <summary>
        /// Line count is each line's estimated width divided by the rect width and rounded up,
        /// unless Overflow mode or a zero width keeps one line per line. At size 14, "abcd" (28) in
        /// a 20-wide rect takes 2 lines, giving 28 times lineSpacing, where Unity uses font
        /// metrics.
        /// </summary>
        public virtual float preferredHeight
        {
            get
            {
                float w = rectTransform.sizeDelta.x;
                int lines = Plain.Split('\n').Sum(l => horizontalOverflow == HorizontalWrapMode.Overflow || w <= 0 ? 1 : Math.Max(1, (int)Math.Ceiling(Width(l) / w)));
                return lines * fontSize * lineSpacing;
            }
        }
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
    {
        [SerializeField] bool m_Interactable = true;
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }
        public virtual void Select() { var es = EventSystem.current; if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) Select(); }
        /// <summary>
        /// Pointer and selection handlers do nothing here, so no colour or sprite transitions run,
        /// unlike Unity's Selectable.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        /// <summary>
        /// Movement does not navigate to a neighbouring selectable here, unlike Unity.
        /// </summary>
        public virtual void OnMove(AxisEventData eventData) { }
    }

    public partial class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public partial class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)) { m_IsOn = true; m_Group.NotifyToggleOn(this, notify); }
            }
            // The checkmark's alpha is set instantly here, whereas Unity can fade it.
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1 : 0);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }
        protected override void OnEnable() { if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this, false); } }
        protected override void OnDisable() => m_Group?.UnregisterToggle(this);
        void Flip() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Flip(); }
        public virtual void OnSubmit(BaseEventData eventData) => Flip();
    }

    public partial class ToggleGroup : UIBehaviour
    {
        [NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
        internal void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void UnregisterToggle(Toggle t) => toggles.Remove(t);
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            RegisterToggle(toggle);
            foreach (var t in toggles.ToArray())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
    }

    public partial class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value, m_MinValue, m_MaxValue = 1;
        [SerializeField] bool m_WholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
        // A drag moves the value along the slider's width from where it was at the press, between minValue and maxValue.
        float dragStart;
        public virtual void OnDrag(PointerEventData eventData)
        {
            float width = ((RectTransform)transform).sizeDelta.x;
            if (width > 0) Set(dragStart + (eventData.position.x - eventData.pressPosition.x) / width * (m_MaxValue - m_MinValue), true);
        }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => dragStart = m_Value;
    }

    public partial class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        [Serializable] public partial class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value, m_Size = 0.2f;
        public int numberOfSteps { get; set; }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp01(input);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Dragging leaves the value unchanged in this stub, while in Unity it moves the handle and
        /// the value.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
    }

    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        [Serializable] public partial class ScrollRectEvent : UnityEvent<Vector2> { }
        [Wire] public RectTransform content;
        [SerializeField, Wire] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] Vector2 m_Normalized = new Vector2(0, 1);
        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set { m_VerticalScrollbar?.onValueChanged.RemoveListener(SetV); m_VerticalScrollbar = value; value?.onValueChanged.AddListener(SetV); }
        }
        void SetH(float v) => horizontalNormalizedPosition = v;
        void SetV(float v) => verticalNormalizedPosition = v;
        protected override void OnEnable()
        {
            m_HorizontalScrollbar?.onValueChanged.AddListener(SetH);
            m_VerticalScrollbar?.onValueChanged.AddListener(SetV);
        }
        protected override void OnDisable()
        {
            m_HorizontalScrollbar?.onValueChanged.RemoveListener(SetH);
            m_VerticalScrollbar?.onValueChanged.RemoveListener(SetV);
        }
        /// <summary>
        /// Only the stored position and the scrollbars change; content is never moved, whereas
        /// Unity repositions the content from this value.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set
            {
                if (m_Normalized == value) return;
                m_Normalized = value;
                m_HorizontalScrollbar?.SetValueWithoutNotify(value.x);
                m_VerticalScrollbar?.SetValueWithoutNotify(value.y);
                onValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        /// <summary>
        /// Drag and scroll-wheel input do nothing here, while Unity's ScrollRect scrolls the
        /// content.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }

    public partial class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public partial class SubmitEvent : UnityEvent<string> { }
        [Serializable] public partial class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType;
        [Wire] public Text textComponent;
        public Graphic placeholder;
        public InputType inputType { get; set; }
        public LineType lineType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public int characterLimit { get; set; }
        public bool readOnly { get; set; }
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public bool isFocused { get; private set; }
        public OnValidateInput onValidateInput { get; set; }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                inputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : InputType.Standard;
                characterValidation = value == ContentType.IntegerNumber || value == ContentType.Pin ? CharacterValidation.Integer : value == ContentType.DecimalNumber ? CharacterValidation.Decimal
                    : value == ContentType.Alphanumeric ? CharacterValidation.Alphanumeric : value == ContentType.Name ? CharacterValidation.Name : value == ContentType.EmailAddress ? CharacterValidation.EmailAddress : CharacterValidation.None;
                ForceLabelUpdate();
            }
        }
        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);
        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (lineType == LineType.SingleLine) value = value.Replace("\n", "").Replace("\r", "");
            if (characterValidation != CharacterValidation.None || onValidateInput != null)
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in value)
                {
                    char k = onValidateInput != null ? onValidateInput(sb.ToString(), sb.Length, c) : Validate(sb.ToString(), c);
                    if (k != 0) sb.Append(k);
                }
                value = sb.ToString();
            }
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            caretPosition = value.Length;
            ForceLabelUpdate();
            if (notify) onValueChanged.Invoke(m_Text);
        }
        char Validate(string text, char ch)
        {
            switch (characterValidation)
            {
                case CharacterValidation.Integer: return char.IsDigit(ch) || (ch == '-' && text.Length == 0) ? ch : '\0';
                case CharacterValidation.Decimal: return char.IsDigit(ch) || (ch == '-' && text.Length == 0) || (ch == '.' && !text.Contains(".")) ? ch : '\0';
                case CharacterValidation.Alphanumeric: return char.IsLetterOrDigit(ch) && ch < 128 ? ch : '\0';
                // Name and EmailAddress pass every character through unchanged in this stub; Unity
                // filters them and, for names, capitalises them.
                default: return ch;
            }
        }
        public void ForceLabelUpdate()
        {
            if (textComponent != null) textComponent.text = inputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
            if (placeholder != null) placeholder.enabled = m_Text.Length == 0;
        }
        public void ActivateInputField() { if (IsInteractable()) isFocused = true; }
        public void DeactivateInputField() => DeactivateInputField(false);
        public void DeactivateInputField(bool clearSelection) { if (!isFocused) return; isFocused = false; onEndEdit.Invoke(m_Text); }
        public override void OnSelect(BaseEventData eventData) => ActivateInputField();
        public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable()) { onSubmit.Invoke(m_Text); ActivateInputField(); } }
        /// <summary>
        /// Keyboard input is never read here; text arrives only through the text setters or Typed.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
        internal void Typed(string value)
        {
            if (readOnly || !IsActive() || !IsInteractable()) throw new InvalidOperationException($"InputField '{name}' does not take typing");
            isFocused = true;
            SetText(value, false);
            onValueChanged.Invoke(m_Text);
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public partial class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        [Serializable] public partial class DropdownEvent : UnityEvent<int> { }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public RectTransform template;
        [Wire] public Text captionText;
        public Image captionImage, itemImage;
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int v, bool notify)
        {
            if (m_Options.Count > 0) v = Mathf.Clamp(v, 0, m_Options.Count - 1);
            if (m_Value == v) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }
        public void RefreshShownValue()
        {
            var d = m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null) captionText.text = d?.text ?? "";
            if (captionImage != null) captionImage.sprite = d?.image;
        }
        public void AddOptions(List<OptionData> list) { m_Options.AddRange(list); RefreshShownValue(); }
        public void AddOptions(List<string> list) { m_Options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> list) { m_Options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        GameObject m_Dropdown;
        // The open list: one toggle "Item" per option under "DropdownList"; picking one sets value and closes the list.
        public void Show()
        {
            // Unlike Unity, the template is not cloned: each item is a bare object with a Text
            // label and a Toggle, and no blocker catches clicks outside the list.
            if (!IsActive() || !IsInteractable() || m_Dropdown != null) return;
            m_Dropdown = new GameObject("DropdownList");
            m_Dropdown.transform.SetParent(transform, false);
            for (int i = 0; i < m_Options.Count; i++)
            {
                var item = new GameObject("Item");
                item.transform.SetParent(m_Dropdown.transform, false);
                var label = new GameObject("ItemLabel");
                label.transform.SetParent(item.transform, false);
                label.AddComponent<Text>().text = m_Options[i].text;
                var toggle = item.AddComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                toggle.onValueChanged.AddListener(on => { value = index; Hide(); });
            }
        }
        public void Hide()
        {
            if (m_Dropdown != null) Destroy(m_Dropdown);
            m_Dropdown = null;
        }
        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
        public virtual void OnCancel(BaseEventData eventData) => Hide();
        protected override void OnDisable() => Hide();
    }

    public abstract partial class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public TextAnchor childAlignment { get; set; }
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public partial class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
    }

    public static partial class LayoutRebuilder
    {
        /// <summary>
        /// This does nothing here, while Unity recalculates the layout under the root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public partial class Mask : UIBehaviour { }

    public partial class RectMask2D : UIBehaviour { }
}
