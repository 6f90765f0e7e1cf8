// Stands in for the client's number box: a text box holding a clamped whole number, with buttons that step it by Change.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Controls
{
    /// <summary>
    /// Typing, the step buttons and changes to MinValue or MaxValue all pass through Value, which
    /// clamps into range.
    /// </summary>
    public class DXNumberBox : DXControl
    {
        /// <summary>
        /// maxValue starts at long.MaxValue and minValue at 0, so the only limit until set is that
        /// the value cannot go negative.
        /// </summary>
        private long value, minValue, maxValue = long.MaxValue;
        public long Change = 1;
        public DXTextBox ValueTextBox;
        public DXButton UpButton, DownButton;

        public event EventHandler<EventArgs> ValueChanged;

        public long MinValue
        {
            get => minValue;
            // Reassigning the current value re-clamps it to the new bound and may raise
            // ValueChanged.
            set { minValue = value; Value = this.value; }
        }

        public long MaxValue
        {
            get => maxValue;
            set { maxValue = value; Value = this.value; }
        }

        public long Value
        {
            get => value;
            set
            {
                // With MinValue 1 and MaxValue 10, 15 becomes 10 and -3 becomes 1. If the minimum
                // exceeds the maximum, Math.Max makes the minimum win.
                long clamped = Math.Max(minValue, Math.Min(value, maxValue));
                string text = clamped.ToString();
                InputField field = ValueTextBox.InputField;
                // Writing without notify keeps the text change from re-entering Value through
                // TextChanged. The text is rewritten even when the value is unchanged, so
                // out-of-range typing is replaced by the clamped number.
                if (field.text != text) field.SetTextWithoutNotify(text);
                if (this.value == clamped) return;
                this.value = clamped;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            ValueTextBox = Client.Envir.DXManager.InitObject<DXTextBox>();
            ValueTextBox.name = "ValueTextBox";
            ValueTextBox.Parent = this;
            ValueTextBox.InputField.contentType = InputField.ContentType.IntegerNumber;
            ValueTextBox.InputField.text = "0";
            ValueTextBox.TextBox.TextChanged += (o, e) =>
            {
                // Text that does not parse as a long leaves Value as it was.
                if (long.TryParse(ValueTextBox.InputField.text, out long v)) Value = v;
            };
            UpButton = Client.Envir.DXManager.InitObject<DXButton>();
            UpButton.name = "UpButton";
            UpButton.Parent = this;
            // Each click steps by Change and is then clamped, so at MaxValue the up button has no
            // effect.
            UpButton.MouseClick += (o, e) => Value += Change;
            DownButton = Client.Envir.DXManager.InitObject<DXButton>();
            DownButton.name = "DownButton";
            DownButton.Parent = this;
            DownButton.MouseClick += (o, e) => Value -= Change;
            Size = new Vector2Int(80, DefaultHeight);
        }
    }
}
