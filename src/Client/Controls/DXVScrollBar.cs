// Stands in for the client's vertical scroll bar: a clamped Value with up and down buttons, moved by the wheel too.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Controls
{
    /// <summary>
    /// Value is clamped to the scrollable range, and the buttons and wheel move it by Change.
    /// </summary>
    public class DXVScrollBar : DXControl
    {
        private int value, maxValue, visibleSize, change;
        public DXButton UpButton, DownButton;

        public event EventHandler<EventArgs> ValueChanged;

        public int Change
        {
            // A Change of 0 falls back to a step of 10.
            get => change == 0 ? 10 : change;
            set => change = value;
        }

        public int MaxValue
        {
            get => maxValue;
            // Changing MaxValue or VisibleSize re-clamps the current value.
            set { maxValue = value; Value = this.value; }
        }

        public int VisibleSize
        {
            get => visibleSize;
            set { visibleSize = value; Value = this.value; }
        }

        public int Value
        {
            get => value;
            set
            {
                // The range is 0 to MaxValue - VisibleSize, so MaxValue 100 with VisibleSize 30
                // allows 0 to 70. If VisibleSize is at least MaxValue, the value is 0.
                int clamped = Math.Max(0, Math.Min(value, maxValue - visibleSize));
                if (this.value == clamped) return;
                this.value = clamped;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            UpButton = Client.Envir.DXManager.InitObject<DXButton>();
            UpButton.name = "UpButton";
            UpButton.Parent = this;
            // The up button lowers Value and the down button raises it.
            UpButton.MouseClick += (o, e) => Value -= Change;
            DownButton = Client.Envir.DXManager.InitObject<DXButton>();
            DownButton.name = "DownButton";
            DownButton.Parent = this;
            DownButton.MouseClick += (o, e) => Value += Change;
            MouseWheel += DoMouseWheel;
        }

        public void DoMouseWheel(object sender, PointerEventData e)
        {
            // Only the sign of the wheel delta counts, so each wheel event moves by one Change
            // whatever its size, with a positive y lowering Value.
            Value -= Math.Sign(e.scrollDelta.y) * Change;
        }

        public void DoMouseDrag(object sender, PointerEventData e)
        {
        }
    }
}
