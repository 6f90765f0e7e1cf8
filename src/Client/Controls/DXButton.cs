// Stands in for the client's button: an image control with a centred label that raises MouseClick when clicked.
using UnityEngine;

namespace Client.Controls
{
    public class DXButton : DXImageControl
    {
        private ButtonType buttonType;
        public DXLabel Label;

        public ButtonType ButtonType
        {
            get => buttonType;
            set
            {
                buttonType = value;
                Size = new Vector2Int(Size.x == 0 ? 60 : Size.x, value == ButtonType.SmallButton ? SmallButtonHeight : DefaultHeight);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Label = Client.Envir.DXManager.InitObject<DXLabel>();
            Label.name = "Label";
            Label.Parent = this;
            Label.IsControl = false;
            Label.DrawFormat = TextAnchor.MiddleCenter;
            EnsureInput();
        }
    }
}
