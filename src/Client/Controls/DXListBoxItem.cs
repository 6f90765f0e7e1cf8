// Stands in for one entry of a DXListBox: a label and the object it stands for; a click selects it.
using UnityEngine;

namespace Client.Controls
{
    public class DXListBoxItem : DXControl
    {
        public DXLabel Label;
        public object Item;
        public bool Selected;

        protected override void Awake()
        {
            base.Awake();
            Label = Client.Envir.DXManager.InitObject<DXLabel>();
            Label.name = "Label";
            Label.Parent = this;
            Label.IsControl = false;
            Size = new Vector2Int(100, DefaultHeight);
            MouseClick += (o, e) =>
            {
                if (Parent is DXListBox listBox) listBox.SelectedItem = this;
            };
        }

        protected override void OnParentChanged(DXControl oValue, DXControl nValue)
        {
            base.OnParentChanged(oValue, nValue);
            (oValue as DXListBox)?.RemoveItem(this);
            (nValue as DXListBox)?.AddItem(this);
        }
    }
}
