// Stands in for the client's base UI control: state only (location, size, colours, visibility) on a GameObject, no drawing.
using System;
using System.Collections.Generic;
using Client.Envir;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Controls
{
    public partial class DXControl : MonoBehaviour
    {
        public const int DefaultHeight = 18, SmallButtonHeight = 16, TabHeight = 24;

        /// <summary>
        /// These statics are shared by all controls. Dispose clears MouseControl when it refers to
        /// the control being disposed.
        /// </summary>
        public static DXScene ActiveScene;
        public static DXControl MouseControl;
        public static bool isSelect;

        private List<DXControl> controls;
        /// <summary>
        /// The list is created on first access, so Controls never returns null, and controls
        /// without children allocate nothing.
        /// </summary>
        public List<DXControl> Controls => controls ?? (controls = new List<DXControl>());

        private DXControl parent;
        private Vector2Int location, size;
        private bool disabled, notControl, disposed;
        private float? opacity;
        private DXControlInput input;

        public bool Border, DrawTexture, PassThrough, Movable;
        public Color BorderColour, BackColour;
        public object Tag;
        public string Hint;
        public SoundIndex Sound;

        public event EventHandler<PointerEventData> MouseDown, MouseUp, MouseMove, MouseEnter, MouseLeave, MouseWheel, MouseDrag;
        public event EventHandler<KeyCode> KeyDown;
        public event EventHandler<EventArgs> Disposing, SizeChanged, LocationChanged, VisibleChanged, AfterDraw, BeforeDraw;

        private EventHandler<PointerEventData> mouseClick;
        public event EventHandler<PointerEventData> MouseClick
        {
            // Subscribing to MouseClick adds a DXControlInput if there is none, so click events
            // can arrive. Unsubscribing leaves that component in place.
            add { mouseClick += value; EnsureInput(); }
            remove { mouseClick -= value; }
        }

        public DXControl Parent
        {
            get => parent;
            set
            {
                // Assigning the same parent returns early, so the control is never added twice to
                // a parent's Controls list.
                if (parent == value) return;
                DXControl old = parent;
                old?.Controls.Remove(this);
                parent = value;
                value?.Controls.Add(this);
                if (!disposed)
                    transform.SetParent(value != null ? value.transform : CEnvir.Target != null ? CEnvir.Target.transform : null, false);
                // OnParentChanged runs only after both Controls lists and the transform are
                // updated.
                OnParentChanged(old, value);
            }
        }

        public Vector2Int Location
        {
            get => location;
            set
            {
                if (location == value) return;
                location = value;
                ((RectTransform)transform).anchoredPosition = new Vector2(value.x, -value.y);
                LocationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Vector2Int Size
        {
            get => size;
            set
            {
                if (size == value) return;
                Vector2Int old = size;
                size = value;
                ((RectTransform)transform).sizeDelta = new Vector2(value.x, value.y);
                // Overrides see the change through OnSizeChanged before SizeChanged subscribers
                // are notified.
                OnSizeChanged(old, value);
                SizeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Rectangle DisplayArea => new Rectangle(Location, Size);

        public bool Visible
        {
            // Visible reflects only this object's own active flag. IsVisible also needs every
            // ancestor to be active and the control not disposed.
            get => gameObject.activeSelf;
            set
            {
                bool old = gameObject.activeSelf;
                if (old == value) return;
                gameObject.SetActive(value);
                OnVisibleChanged(old, value);
                OnIsVisibleChanged(old, value);
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsVisible => !disposed && gameObject.activeInHierarchy;

        public bool Enabled
        {
            get => !disabled;
            // The Enabled setter runs UpdateInput and OnEnabledChanged on every assignment, even
            // when the value does not change.
            set { disabled = !value; UpdateInput(); OnEnabledChanged(); }
        }

        public bool IsControl
        {
            get => !notControl;
            set { notControl = !value; UpdateInput(); }
        }

        public float Opacity
        {
            // Opacity reads as 1 until a value is assigned.
            get => opacity ?? 1f;
            set => opacity = value;
        }

        public virtual Color ForeColour { get; set; } = Color.white;

        public bool IsDisposed => disposed;

        protected virtual void Awake()
        {
            RectTransform rect = (RectTransform)transform;
            // Anchors and pivot at (0, 1) make Location count from the parent's top-left corner.
            // The size starts at zero, matching the size field, so assigning Size (0, 0) first is
            // a no-op.
            rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2(0, 1);
            rect.sizeDelta = Vector2.zero;
        }

        protected virtual void OnParentChanged(DXControl oValue, DXControl nValue)
        {
        }

        protected virtual void OnSizeChanged(Vector2Int oValue, Vector2Int nValue)
        {
        }

        protected virtual void OnEnabledChanged()
        {
        }

        public virtual void OnVisibleChanged(bool oValue, bool nValue)
        {
        }

        public virtual void OnIsVisibleChanged(bool oValue, bool nValue)
        {
        }

        public virtual void Process()
        {
            // The loop runs over a copy, so children may be added, removed or disposed during
            // Process. Disposed or hidden children are skipped along with their whole subtrees.
            foreach (DXControl control in Controls.ToArray())
                if (!control.disposed && control.gameObject.activeSelf) control.Process();
        }

        // A shown control is drawn each frame; what draws over it (AfterDraw) runs then.
        private void LateUpdate()
        {
            AfterDraw?.Invoke(this, EventArgs.Empty);
        }

        // The engine's pointer events reach the control through its DXControlInput component.
        protected void EnsureInput()
        {
            // The input component is added at most once and never after disposal. UpdateInput then
            // sets whether it is enabled.
            if (input == null && !disposed) input = gameObject.AddComponent<DXControlInput>();
            UpdateInput();
        }

        private void UpdateInput()
        {
            // The component is enabled only when the control is both Enabled and IsControl. Unity
            // sends no pointer events to a disabled behaviour, so those events then reach the
            // nearest handler among the ancestors instead.
            if (input != null) input.enabled = !disabled && !notControl;
        }

        public virtual void OnMouseClick(PointerEventData e)
        {
            mouseClick?.Invoke(this, e);
        }

        public virtual void OnMouseDown(PointerEventData e)
        {
            MouseDown?.Invoke(this, e);
        }

        public virtual void OnMouseUp(PointerEventData e)
        {
            MouseUp?.Invoke(this, e);
        }

        public virtual void OnMouseEnter(PointerEventData e)
        {
            MouseEnter?.Invoke(this, e);
        }

        public virtual void OnMouseLeave()
        {
            // MouseLeave handlers receive null event data.
            MouseLeave?.Invoke(this, null);
        }

        public virtual void OnMouseWheel(PointerEventData e)
        {
            MouseWheel?.Invoke(this, e);
        }

        public virtual void OnMouseDrag(PointerEventData e)
        {
            MouseDrag?.Invoke(this, e);
        }

        // Keys go to this control, then down to its visible children.
        public virtual void OnKeyDown(KeyCode e)
        {
            KeyDown?.Invoke(this, e);
            foreach (DXControl control in Controls.ToArray())
                if (!disposed && !control.disposed && control.gameObject.activeSelf) control.OnKeyDown(e);
        }

        public void Dispose()
        {
            if (disposed) return;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || disposed) return;
            // Disposing is raised before the flag is set, so its handlers still see a live
            // control.
            Disposing?.Invoke(this, EventArgs.Empty);
            disposed = true;
            // The loop uses a copy because each child's Dispose removes it from this list.
            foreach (DXControl control in Controls.ToArray())
                control.Dispose();
            parent?.Controls.Remove(this);
            // The parent field is cleared directly, not through the Parent setter, so there is no
            // transform reparenting and OnParentChanged does not run.
            parent = null;
            if (MouseControl == this) MouseControl = null;
            // Dropping every handler means the disposed control keeps no references to its
            // subscribers.
            mouseClick = null;
            MouseDown = MouseUp = MouseMove = MouseEnter = MouseLeave = MouseWheel = MouseDrag = null;
            KeyDown = null;
            Disposing = SizeChanged = LocationChanged = VisibleChanged = AfterDraw = BeforeDraw = null;
            // Unity's overloaded equality makes this compare equal to null once the object is
            // destroyed, so a destroyed object's gameObject is not touched.
            if (this != null)
            {
                // Destroy takes effect later in the frame, so the object is deactivated first to
                // hide it and stop its events at once.
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }
}
