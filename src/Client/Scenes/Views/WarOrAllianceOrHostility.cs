/*
 * Builds a small fixed-size window with three buttons, each of them labelled in its own Awake
 * step. Clicking the first button queues a GuildWar packet that carries the public GuildName
 * field, so that field must be set before a click. The Type, CustomSize and AutomaticVisiblity
 * overrides return fixed values. Dispose releases the three buttons after the base window.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Network.ClientPackets;
using System;
using UnityEngine;

namespace Client.Scenes.Views
{
    public sealed class WarOrAllianceOrHostility : DXWindow
    {
        #region Properties

        /// <summary>
        /// Returns WindowType.GuildMemberBox no matter what the window shows.
        /// </summary>
        public override WindowType Type
        {
            get { return WindowType.GuildMemberBox; }
        }
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;
        #endregion

        #region Controls

        public DXButton WarBtn, AllianceBtn, HostilityBtn;
        /// <summary>
        /// The name is read at click time, not copied when Awake runs, so it can be changed after
        /// the window is built.
        /// </summary>
        public string GuildName;
        #endregion
        protected override void Awake()
        {
            base.Awake();
            name = "WarOrAllianceOrHostility";

            TitleLabel.Text = "操作";
            // Sets the client area to 200 by 80. The buttons are placed at x 10, 83 and 155, all
            // at y 65.
            SetClientSize(new Vector2Int(200, 80));

            WarBtn = DXManager.InitObject<DXButton>();
            WarBtn.Parent = this;
            WarBtn.Location = new Vector2Int(10, 65);
            WarBtn.ButtonType = ButtonType.SmallButton;
            WarBtn.Label.Text = "行会战";
            WarBtn.Size = new Vector2Int(50, SmallButtonHeight);
            WarBtn.MouseClick += (o, e) =>
            {
                // Sends whatever GuildName holds at that moment, null included.
                CEnvir.Enqueue(new GuildWar { GuildName = GuildName});
            };
            AllianceBtn = DXManager.InitObject<DXButton>();
            AllianceBtn.Parent = this;
            AllianceBtn.Location = new Vector2Int(83, 65);
            AllianceBtn.ButtonType = ButtonType.SmallButton;
            AllianceBtn.Label.Text = "结盟";
            AllianceBtn.Size = new Vector2Int(50, SmallButtonHeight);
            AllianceBtn.MouseClick += (o, e) =>
            {
            };
            HostilityBtn = DXManager.InitObject<DXButton>();
            HostilityBtn.Parent = this;
            HostilityBtn.Location = new Vector2Int(155, 65);
            HostilityBtn.ButtonType = ButtonType.SmallButton;
            HostilityBtn.Label.Text = "敌对";
            HostilityBtn.Size = new Vector2Int(50, SmallButtonHeight);
            HostilityBtn.MouseClick += (o, e) =>
            {
            };
        }
        protected override void Dispose(bool disposing)
        {
            // The base window is disposed first. Each button field is then disposed if still live
            // and set to null, so repeated calls are harmless.
            base.Dispose(disposing);

            if (disposing)
            {
                if (WarBtn != null)
                {
                    if (!WarBtn.IsDisposed)
                        WarBtn.Dispose();
                    WarBtn = null;
                }
                if (AllianceBtn != null)
                {
                    if (!AllianceBtn.IsDisposed)
                        AllianceBtn.Dispose();
                    AllianceBtn = null;
                }
                if (HostilityBtn != null)
                {
                    if (!HostilityBtn.IsDisposed)
                        HostilityBtn.Dispose();
                    HostilityBtn = null;
                }
            }
        }
    }
}
