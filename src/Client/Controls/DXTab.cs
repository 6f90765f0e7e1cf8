// Stands in for one page of a DXTabControl, with the button that selects it.
using UnityEngine;

namespace Client.Controls
{
    /// <summary>
    /// A tab page whose TabButton is moved onto the tab control by AddTab, so the button stays
    /// visible while the page is hidden.
    /// </summary>
    public class DXTab : DXControl
    {
        public DXButton TabButton;

        protected override void Awake()
        {
            base.Awake();
            TabButton = Client.Envir.DXManager.InitObject<DXButton>();
            TabButton.name = "TabButton";
            TabButton.Parent = this;
            TabButton.Size = new Vector2Int(60, TabHeight);
            TabButton.MouseClick += (o, e) =>
            {
                if (Parent is DXTabControl tabControl) tabControl.SelectedTab = this;
            };
        }

        /// <summary>
        /// On reparenting, the tab leaves the old control first. It is then placed below the
        /// TabHeight button row before AddTab, which may select or hide it.
        /// </summary>
        protected override void OnParentChanged(DXControl oValue, DXControl nValue)
        {
            base.OnParentChanged(oValue, nValue);
            (oValue as DXTabControl)?.RemoveTab(this);
            if (nValue is DXTabControl tabControl)
            {
                Location = new Vector2Int(0, TabHeight);
                tabControl.AddTab(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The button's parent is the tab control rather than this tab, so it is disposed here
            // explicitly. The IsDisposed check keeps a second Dispose from repeating this.
            if (disposing && !IsDisposed)
            {
                (Parent as DXTabControl)?.RemoveTab(this);
                if (TabButton != null && !TabButton.IsDisposed) TabButton.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
