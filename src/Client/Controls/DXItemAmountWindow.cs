// Stands in for the client's amount window: asks how many of an item, between 1 and the item's count; either button closes it.
using Client.Envir;
using Client.UserModels;
using Library;
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// Asks for a count of one item: the item setter sets the number box's range, and Amount reads
    /// the value the box has clamped into that range.
    /// </summary>
    public class DXItemAmountWindow : DXWindow
    {
        private ClientUserItem amountItem;
        public DXLabel ItemLabel;
        public DXNumberBox AmountBox;
        public DXButton ConfirmButton, CancelButton;

        public override WindowType Type => WindowType.None;
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;

        public string caption
        {
            get => TitleLabel.Text;
            set => TitleLabel.Text = value;
        }

        /// <summary>
        /// Setting an item resets both the range and the value. For an item with Count 5 this gives
        /// MinValue 1, MaxValue 5 and Value 1. For null it gives a range of 0 to 0 and an empty
        /// label.
        /// </summary>
        public ClientUserItem item
        {
            get => amountItem;
            set
            {
                amountItem = value;
                ItemLabel.Text = value?.Info?.ItemName ?? string.Empty;
                // MinValue is set before MaxValue, and each setter re-clamps the current value
                // against both bounds.
                AmountBox.MinValue = value == null ? 0 : 1;
                AmountBox.MaxValue = value?.Count ?? 0;
                // Starting at the lowest allowed amount raises ValueChanged only if that differs
                // from the box's previous value.
                AmountBox.Value = AmountBox.MinValue;
            }
        }

        /// <summary>
        /// Typing and the step buttons both go through DXNumberBox.Value, so this stays between
        /// MinValue and MaxValue.
        /// </summary>
        public long Amount => AmountBox.Value;

        protected override void Awake()
        {
            base.Awake();
            name = "DXItemAmountWindow";
            Size = new Vector2Int(300, 150);
            ItemLabel = DXManager.InitObject<DXLabel>();
            ItemLabel.name = "ItemLabel";
            ItemLabel.Parent = this;
            ItemLabel.Location = new Vector2Int(10, 35);
            AmountBox = DXManager.InitObject<DXNumberBox>();
            AmountBox.name = "AmountBox";
            AmountBox.Parent = this;
            AmountBox.Location = new Vector2Int(10, 70);
            ConfirmButton = DXManager.InitObject<DXButton>();
            ConfirmButton.name = "ConfirmButton";
            ConfirmButton.Parent = this;
            ConfirmButton.Label.Text = "确定";
            ConfirmButton.Location = new Vector2Int(60, 115);
            // Both buttons only dispose the window; whether the amount was confirmed is not
            // recorded here.
            ConfirmButton.MouseClick += (o, e) => Dispose();
            CancelButton = DXManager.InitObject<DXButton>();
            CancelButton.name = "CancelButton";
            CancelButton.Parent = this;
            CancelButton.Label.Text = "取消";
            CancelButton.Location = new Vector2Int(160, 115);
            CancelButton.MouseClick += (o, e) => Dispose();
            // The window attaches to the active scene only if that scene is live, then moves last
            // among its siblings so it draws on top.
            if (ActiveScene != null && !ActiveScene.IsDisposed) Parent = ActiveScene;
            transform.SetAsLastSibling();
        }
    }
}
