// Stands in for the client's drop-down: a label showing the chosen entry of its ListBox, which a click shows or hides.
using System;
using UnityEngine;

namespace Client.Controls
{
    public class DXComboBox : DXControl
    {
        public DXListBox ListBox;
        public DXLabel SelectedLabel;

        public event EventHandler<EventArgs> SelectedItemChanged;

        /// <summary>
        /// This is null when no entry is selected, through the null-conditional access.
        /// </summary>
        public object SelectedItem => ListBox.SelectedItem?.Item;

        protected override void Awake()
        {
            base.Awake();
            SelectedLabel = Client.Envir.DXManager.InitObject<DXLabel>();
            SelectedLabel.name = "SelectedLabel";
            SelectedLabel.Parent = this;
            ListBox = Client.Envir.DXManager.InitObject<DXListBox>();
            ListBox.name = "ListBox";
            ListBox.Parent = this;
            // The list sits DefaultHeight, 18 pixels, below the top, so it opens under the label.
            ListBox.Location = new Vector2Int(0, DefaultHeight);
            ListBox.Visible = false;
            ListBox.SelectedItemChanged += (o, e) =>
            {
                // When the selection is cleared, the label shows an empty string.
                SelectedLabel.Text = ListBox.SelectedItem?.Label.Text ?? string.Empty;
                // The list is hidden before SelectedItemChanged is raised, so handlers see it
                // already closed.
                ListBox.Visible = false;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            };
            // Adding this handler calls EnsureInput through the MouseClick accessor, which is what
            // gives the combo box pointer input.
            MouseClick += (o, e) => ListBox.Visible = !ListBox.Visible;
        }
    }
}
