// Stands in for the client's check box: a label and a box; a click on either toggles Checked, and the box shows [x] or [ ].
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Client.Controls
{
    public class DXCheckBox : DXControl
    {
        private bool isChecked;
        public DXLabel Label;
        public DXImageControl Box;
        private Text boxText;

        public event EventHandler<EventArgs> CheckedChanged;

        public bool Checked
        {
            get => isChecked;
            set
            {
                // Setting the current value again returns early, so the box text is left as is and
                // CheckedChanged is not raised.
                if (isChecked == value) return;
                isChecked = value;
                boxText.text = value ? "[x]" : "[ ]";
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Box = Client.Envir.DXManager.InitObject<DXImageControl>();
            Box.name = "Box";
            Box.Parent = this;
            Box.Size = new Vector2Int(16, 16);
            boxText = Box.gameObject.AddComponent<Text>();
            boxText.text = "[ ]";
            // Unity sends a click to the nearest object up the hierarchy with an enabled handler.
            // A click on Box is therefore handled here and not also by this control's
            // OnMouseClick, so one click toggles once.
            Box.MouseClick += (o, e) => Checked = !Checked;
            Label = Client.Envir.DXManager.InitObject<DXLabel>();
            Label.name = "Label";
            Label.Parent = this;
            Label.IsControl = false;
            // Whenever the label's size changes, the layout is redone so the label stays right of
            // the box and the overall size fits both.
            Label.SizeChanged += (o, e) => Arrange();
            EnsureInput();
            Arrange();
        }

        private void Arrange()
        {
            Label.Location = new Vector2Int(Box.Size.x + 2, 0);
            // For example, a 16x16 box and a 50x18 label put Label at (18, 0) and make Size (68,
            // 18).
            Size = new Vector2Int(Box.Size.x + 2 + Label.Size.x, Math.Max(Box.Size.y, Label.Size.y));
        }

        public override void OnMouseClick(PointerEventData e)
        {
            // The value is toggled before base raises MouseClick, so MouseClick handlers already
            // see the new state.
            Checked = !Checked;
            base.OnMouseClick(e);
        }
    }
}
