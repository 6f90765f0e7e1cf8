// Stands in for the client's message box: a window over the active scene with the message and OK or Yes/No buttons; any button closes it.
using System;
using Client.Envir;
using Client.UserModels;
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// A modal box over the active scene. Show creates one with a single OK button. ReturnToLogin
    /// runs only when the OK button is clicked and Action is ReturnToLogin.
    /// </summary>
    public class DXMessageBox : DXWindow
    {
        private DXMessageBoxButtons boxButtons;
        public DXLabel Label;
        public DXButton OKButton, YesButton, NoButton;
        public DialogAction Action;
        public Action ProcessAction;

        public override WindowType Type => WindowType.None;
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;

        public string message
        {
            get => Label.Text;
            set => Label.Text = value;
        }

        public string caption
        {
            get => TitleLabel.Text;
            set => TitleLabel.Text = value;
        }

        /// <summary>
        /// Each assignment disposes the current buttons and creates a new set. Values other than OK
        /// and YesNo leave the box with no buttons.
        /// </summary>
        public DXMessageBoxButtons buttons
        {
            get => boxButtons;
            set
            {
                boxButtons = value;
                foreach (DXButton button in new[] { OKButton, YesButton, NoButton })
                    if (button != null && !button.IsDisposed) button.Dispose();
                OKButton = YesButton = NoButton = null;
                // Column 0 is centred, and columns -1 and 1 sit 90 px to either side.
                if (value == DXMessageBoxButtons.OK) OKButton = CreateButton("OKButton", "确定", 0);
                else if (value == DXMessageBoxButtons.YesNo)
                {
                    YesButton = CreateButton("YesButton", "是", -1);
                    NoButton = CreateButton("NoButton", "否", 1);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            name = "DXMessageBox";
            Modal = true;
            Label = DXManager.InitObject<DXLabel>();
            Label.name = "Label";
            Label.Parent = this;
            Label.Location = new Vector2Int(10, 35);
            // The base close button is hidden, so the created buttons are what close the box.
            CloseButton.Visible = false;
            // Size must be set before buttons are created, because CreateButton positions them
            // from Size.
            Size = new Vector2Int(360, 160);
            if (ActiveScene != null && !ActiveScene.IsDisposed) Parent = ActiveScene;
            transform.SetAsLastSibling();
        }

        private DXButton CreateButton(string buttonName, string text, int column)
        {
            DXButton button = DXManager.InitObject<DXButton>();
            button.name = buttonName;
            button.Parent = this;
            button.Label.Text = text;
            button.Size = new Vector2Int(80, DefaultHeight);
            // At 360x160 this is x = 140 + column*90 and y = 125, so Yes is at 50, OK at 140 and
            // No at 230.
            button.Location = new Vector2Int((Size.x - 80) / 2 + column * 90, Size.y - 35);
            // The comparison with OKButton happens at click time, so Yes and No both pass false.
            button.MouseClick += (o, e) => Close(button == OKButton);
            return button;
        }

        private void Close(bool ok)
        {
            // A second click after disposal returns early, so ReturnToLogin cannot run twice.
            if (IsDisposed) return;
            Dispose();
            if (ok && Action == DialogAction.ReturnToLogin) CEnvir.ReturnToLogin();
        }

        /// <summary>
        /// ProcessAction runs after the base processing on every Process call for as long as the
        /// box is alive.
        /// </summary>
        public override void Process()
        {
            base.Process();
            ProcessAction?.Invoke();
        }

        /// <summary>
        /// buttons is assigned last, after Awake has sized the box to 360x160, so the OK button is
        /// placed from that size.
        /// </summary>
        public static DXMessageBox Show(string message, string caption = "提示", DialogAction action = DialogAction.None)
        {
            DXMessageBox box = DXManager.InitObject<DXMessageBox>();
            box.caption = caption;
            box.message = message;
            box.Action = action;
            box.buttons = DXMessageBoxButtons.OK;
            return box;
        }
    }
}
