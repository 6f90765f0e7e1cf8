// Stands in for the client's input window: a message, a text box and confirm/cancel buttons; either button closes it.
using Client.Envir;
using Client.UserModels;
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// Neither button records which one was pressed: both only call Dispose, so any use of the
    /// typed text has to come from further MouseClick handlers added to ConfirmButton or
    /// CancelButton.
    /// </summary>
    public class DXInputWindow : DXWindow
    {
        public DXLabel Label;
        public DXTextBox ValueTextBox;
        public DXButton ConfirmButton, CancelButton;

        public override WindowType Type => WindowType.None;
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;

        /// <summary>
        /// message and caption only forward to labels, so they work only after Awake has created
        /// Label and the base Awake has created TitleLabel.
        /// </summary>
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
        /// Read live from the InputField each time, with no trimming or checking.
        /// </summary>
        public string Value => ValueTextBox.InputField.text;

        protected override void Awake()
        {
            base.Awake();
            name = "DXInputWindow";
            // At 360 wide, the text box at x 10 with width 340 leaves a 10 px margin on both
            // sides, and the two buttons sit side by side at x 90 and 190.
            Size = new Vector2Int(360, 160);
            Label = DXManager.InitObject<DXLabel>();
            Label.name = "Label";
            Label.Parent = this;
            Label.Location = new Vector2Int(10, 35);
            ValueTextBox = DXManager.InitObject<DXTextBox>();
            ValueTextBox.name = "ValueTextBox";
            ValueTextBox.Parent = this;
            ValueTextBox.Location = new Vector2Int(10, 80);
            ValueTextBox.Size = new Vector2Int(340, DefaultHeight);
            ConfirmButton = DXManager.InitObject<DXButton>();
            ConfirmButton.name = "ConfirmButton";
            ConfirmButton.Parent = this;
            ConfirmButton.Label.Text = "确定";
            ConfirmButton.Location = new Vector2Int(90, 125);
            ConfirmButton.MouseClick += (o, e) => Dispose();
            CancelButton = DXManager.InitObject<DXButton>();
            CancelButton.name = "CancelButton";
            CancelButton.Parent = this;
            CancelButton.Label.Text = "取消";
            CancelButton.Location = new Vector2Int(190, 125);
            CancelButton.MouseClick += (o, e) => Dispose();
            // The window joins the active scene only when one exists and is not disposed;
            // otherwise Parent stays as it is.
            if (ActiveScene != null && !ActiveScene.IsDisposed) Parent = ActiveScene;
            // Moving it to the end of its siblings makes Unity's UI draw it on top of them.
            transform.SetAsLastSibling();
        }
    }
}
