// Stands in for the client's window base: title, close button, client area inside the borders, and the list of open windows.
using System.Collections.Generic;
using Client.Envir;
using Client.UserModels;
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// Tracks all open windows and keeps ClientArea inside the 5 px side borders and the title or
    /// footer bands.
    /// </summary>
    public abstract class DXWindow : DXControl
    {
        /// <summary>
        /// Every window is added in Awake and removed in Dispose, and HideWindow is cleared when
        /// that window is disposed.
        /// </summary>
        public static List<DXWindow> Windows = new List<DXWindow>();
        public static DXWindow HideWindow;

        public DXLabel TitleLabel;
        public DXButton CloseButton;
        public bool HasFooter, HasShortFooter, AllowResize, CanChangeCloseBtnPos, IsMoving, Modal;
        public MirLibrary InterfaceLibrary;
        private bool noTitle, noTopBorder, isResizing;
        private Rectangle clientArea;

        public abstract WindowType Type { get; }
        public abstract bool CustomSize { get; }
        public abstract bool AutomaticVisiblity { get; }

        public bool HasTitle
        {
            get => !noTitle;
            // This uses TitleLabel, so it is valid only after Awake.
            set { noTitle = !value; TitleLabel.Visible = value; UpdateClientArea(); }
        }

        public bool HasTopBorder
        {
            get => !noTopBorder;
            set { noTopBorder = !value; UpdateClientArea(); }
        }

        public bool IsResizing
        {
            get => isResizing;
            set
            {
                if (isResizing == value) return;
                isResizing = value;
                // The hook receives the old and new flag, and only on a real change.
                OnIsResizingChanged(!value, value);
            }
        }

        public Rectangle ClientArea => clientArea;

        /// <summary>
        /// The top edge is 30 with a title, 15 with only a top border, and 5 otherwise. The bottom
        /// edge is 40 with a footer, 20 with a short footer, and 5 otherwise.
        /// </summary>
        private int TopEdge => HasTitle ? 30 : HasTopBorder ? 15 : 5;
        private int BottomEdge => HasFooter ? 40 : HasShortFooter ? 20 : 5;

        protected override void Awake()
        {
            base.Awake();
            Windows.Add(this);
            Movable = true;
            TitleLabel = DXManager.InitObject<DXLabel>();
            TitleLabel.name = "TitleLabel";
            TitleLabel.Parent = this;
            TitleLabel.Location = new Vector2Int(10, 5);
            CloseButton = DXManager.InitObject<DXButton>();
            CloseButton.name = "CloseButton";
            CloseButton.Parent = this;
            // The close button only hides the window; it stays in Windows until disposed.
            CloseButton.MouseClick += (o, e) => Visible = false;
        }

        protected override void OnSizeChanged(Vector2Int oValue, Vector2Int nValue)
        {
            base.OnSizeChanged(oValue, nValue);
            // The close button is kept 5 px in from the top-right corner, and is skipped while it
            // does not yet exist.
            if (CloseButton != null) CloseButton.Location = new Vector2Int(nValue.x - CloseButton.Size.x - 5, 5);
            UpdateClientArea();
        }

        private void UpdateClientArea()
        {
            Rectangle old = clientArea;
            // At 360x160 with a title and no footer, the client area is (5, 30, 350, 125).
            clientArea = new Rectangle(5, TopEdge, Size.x - 10, Size.y - TopEdge - BottomEdge);
            if (old != clientArea) OnClientAreaChanged(old, clientArea);
        }

        public void SetClientSize(Vector2Int clientSize)
        {
            // This is the inverse of UpdateClientArea: a client size of 350x125 with a title gives
            // 360x160. It uses the current title and footer flags, so set those first.
            Size = new Vector2Int(clientSize.x + 10, clientSize.y + TopEdge + BottomEdge);
        }

        public virtual void OnClientAreaChanged(Rectangle oValue, Rectangle nValue)
        {
        }

        public virtual void OnIsResizingChanged(bool oValue, bool nValue)
        {
        }

        public void ClearDrawEdges()
        {
        }

        public void ApplySettings()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Windows.Remove(this);
                // A disposed window must not remain as HideWindow.
                if (HideWindow == this) HideWindow = null;
            }
            base.Dispose(disposing);
        }
    }
}
