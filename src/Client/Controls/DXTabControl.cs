// Stands in for the client's tab control: shows the selected tab and hides the others; each tab's button selects it.
using System;
using System.Collections.Generic;

namespace Client.Controls
{
    /// <summary>
    /// Tabs are kept in adding order, and only the selected one is visible.
    /// </summary>
    public class DXTabControl : DXControl
    {
        private DXTab selectedTab;
        public List<DXTab> Tabs = new List<DXTab>();

        public event EventHandler<EventArgs> SelectedTabChanged;

        public DXTab SelectedTab
        {
            get => selectedTab;
            set
            {
                // Selecting the current tab does nothing. Disposed tabs are skipped when
                // visibility is set.
                if (selectedTab == value) return;
                selectedTab = value;
                foreach (DXTab tab in Tabs)
                    if (!tab.IsDisposed) tab.Visible = tab == value;
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void AddTab(DXTab tab)
        {
            Tabs.Add(tab);
            tab.TabButton.Parent = this;
            // Buttons are placed 60 px apart by index, so the third tab's button is at x 120;
            // buttons are not moved when a tab is removed.
            tab.TabButton.Location = new UnityEngine.Vector2Int((Tabs.Count - 1) * 60, 0);
            // The first tab added becomes selected, and each later one starts hidden.
            if (selectedTab == null) SelectedTab = tab;
            else tab.Visible = false;
        }

        internal void RemoveTab(DXTab tab)
        {
            Tabs.Remove(tab);
            // When the selected tab is removed, the first remaining tab is selected, or none if
            // the list is empty.
            if (selectedTab == tab) SelectedTab = Tabs.Count > 0 ? Tabs[0] : null;
        }
    }
}
