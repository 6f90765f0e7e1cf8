/*
 * Shows one row of a guild list: column labels and an action button laid out in Awake, filled from
 * three properties. Header turns the row into a column-title row. Loading shows placeholder text
 * while data is fetched. Rank fills the labels from a ClientGuildInfo. Setting Loading to true
 * clears Rank first, so the two properties run each other's handlers in a set order. A click on
 * the button either queues a join-guild packet or toggles and centres the game's
 * war/alliance/hostility box, depending on the button's caption.
 */
using Client.Controls;
using S = Library.Network.ServerPackets;
using UnityEngine;
using System;
using C = Library.Network.ClientPackets;
using Client.Envir;
using UnityEngine.EventSystems;
using Client.UserModels;
using Library;

namespace Client.Scenes.Views
{
    public sealed class GuildLine : DXControl
    {
        #region Header

        /// <summary>
        /// Backing field for Header. The setter's equality guard means only a real change calls
        /// OnHeaderChanged.
        /// </summary>
        private bool _Header;
        public bool Header
        {
            get { return _Header; }
            set
            {
                if (_Header == value) return;

                bool oldValue = _Header;
                _Header = value;

                OnHeaderChanged(oldValue, value);
            }
        }

        public event EventHandler<EventArgs> HeaderChanged;
        /// <summary>
        /// Ignores both values. Any change to Header, including back to false, writes the column
        /// titles, stops the row texture, applies the title colour and disposes OperationBtn, so
        /// the Operation label shows the title in place of a button.
        /// </summary>
        public void OnHeaderChanged(bool oValue, bool nValue)
        {
            GuildName.Text = "行会名称";
            GuildLevel.Text = "行会等级";
            GuildPeoNum.Text = "行会人数";
            DegreeOfProsperity.Text = "繁荣度";
            PresidentName.Text = "会长名称";
            Operation.Text = "操作";

            DrawTexture = false;
            GuildName.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
            GuildLevel.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
            GuildPeoNum.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
            DegreeOfProsperity.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
            PresidentName.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);
            Operation.ForeColour = new Color(198f / 255f, 166f / 255f, 99f / 255f);

            // The field still holds the disposed button afterwards. Dispose(bool) copes with this
            // through its IsDisposed check.
            OperationBtn.Dispose();

            HeaderChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Rank
        private ClientGuildInfo _Rank;
        public ClientGuildInfo Rank
        {
            get { return _Rank; }
            set
            {
                if (_Rank == value) return;

                ClientGuildInfo oldValue = _Rank;
                _Rank = value;

                OnRankChanged(oldValue, value);
            }
        }

        public event EventHandler<EventArgs> RankChanged;
        /// <summary>
        /// A null Rank blanks the five data labels and ties visibility to Loading. A non-null Rank
        /// fills them and sets the row colour, which replaces any placeholder colour from loading.
        /// The Operation label and button are left alone in both cases.
        /// </summary>
        public void OnRankChanged(ClientGuildInfo oValue, ClientGuildInfo nValue)
        {
            if (Rank == null)
            {
                GuildName.Text = "";
                GuildLevel.Text = "";
                GuildPeoNum.Text = "";
                DegreeOfProsperity.Text = "";
                PresidentName.Text = "";
                // When Loading is true this hides the row. OnLoadingChanged reaches this line by
                // clearing Rank before it writes placeholders, then shows the row again itself.
                // With Loading false, a cleared Rank leaves a visible blank row.
                Visible = !Loading;
                return;
            }
            Visible = true;
            GuildLevel.Text = Rank.GuildLevel.ToString();
            GuildName.Text = Rank.GuildName;
            // The member-count column shows MemberLimit and the prosperity column shows Tax, as
            // written here.
            GuildPeoNum.Text = Rank.MemberLimit.ToString();
            DegreeOfProsperity.Text = Rank.Tax.ToString();
            // Every Creator member overwrites the name, so the last one wins. If there is none,
            // PresidentName keeps its previous text, for example the loading placeholder or an
            // earlier guild's president.
            foreach (ClientGuildMemberInfo info in Rank.Members)
            {
                if (info.Permission == RankType.Creator)
                {
                    PresidentName.Text = info.Name;
                }
            }
            GuildName.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
            GuildLevel.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
            GuildPeoNum.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
            DegreeOfProsperity.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
            PresidentName.ForeColour = new Color(192f / 255f, 192f / 255f, 192f / 255f);
            RankChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Loading
        private bool _Loading;
        public bool Loading
        {
            get { return _Loading; }
            set
            {
                if (_Loading == value) return;

                bool oldValue = _Loading;
                _Loading = value;

                OnLoadingChanged(oldValue, value);
            }
        }

        public event EventHandler<EventArgs> LoadingChanged;
        public void OnLoadingChanged(bool oValue, bool nValue)
        {
            // Ending the load with no guild assigned blanks and hides the row. A later Rank
            // assignment makes it visible again.
            if (!Loading)
            {
                if (Rank == null)
                {
                    GuildName.Text = "";
                    GuildLevel.Text = "";
                    GuildPeoNum.Text = "";
                    DegreeOfProsperity.Text = "";
                    PresidentName.Text = "";
                    Visible = false;
                }
                LoadingChanged?.Invoke(this, EventArgs.Empty);
                return;
            }
            // Runs OnRankChanged while Loading is already true, so the labels are blanked and the
            // row hidden. The lines below then overwrite them with placeholders and show the row.
            // Because Rank is now null, any non-null guild assigned later passes the setter's
            // guard.
            Rank = null;
            // Placeholder text in its own colour. Both stay until a non-null Rank runs
            // OnRankChanged.
            GuildName.Text = "更新中...";
            GuildName.ForeColour = new Color(1f, 165f / 255f, 0f);
            GuildLevel.Text = "更新中...";
            GuildLevel.ForeColour = new Color(1f, 165f / 255f, 0f);
            GuildPeoNum.Text = "更新中...";
            GuildPeoNum.ForeColour = new Color(1f, 165f / 255f, 0f);
            DegreeOfProsperity.Text = "更新中...";
            DegreeOfProsperity.ForeColour = new Color(1f, 165f / 255f, 0f);
            PresidentName.Text = "更新中...";
            PresidentName.ForeColour = new Color(1f, 165f / 255f, 0f);
            Visible = true;

            LoadingChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Created and parented in Awake, so they are null before Awake runs. Dispose(bool)
        /// disposes them and sets them to null.
        /// </summary>
        public DXLabel GuildName;
        public DXLabel GuildLevel;
        public DXLabel GuildPeoNum;
        public DXLabel DegreeOfProsperity;
        public DXLabel PresidentName;
        public DXLabel Operation;
        public DXButton OperationBtn;
        /// <summary>
        /// Sets the row to 500 by 60 and places the labels on its top 30 pixels. Each label's x
        /// comes from the previous label's x. Worked out: GuildName 20, GuildLevel 80, GuildPeoNum
        /// 160, DegreeOfProsperity 240, PresidentName 320, Operation 400.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "GuildLine";

            Size = new Vector2Int(500, 60);

            GuildName = DXManager.InitObject<DXLabel>();
            GuildName.Parent = this;
            GuildName.AutoSize = false;
            GuildName.Location = new Vector2Int(20, 0);
            GuildName.Size = new Vector2Int(70, 30);
            GuildName.ForeColour = Color.white;
            GuildName.DrawFormat = TextAnchor.MiddleLeft;
            GuildName.IsControl = false;

            GuildLevel = DXManager.InitObject<DXLabel>();
            GuildLevel.Parent = this;
            GuildLevel.AutoSize = false;
            // The offset is 60 here, while the later columns step by 80.
            GuildLevel.Location = new Vector2Int(GuildName.Location.x + 60, 0);
            GuildLevel.Size = new Vector2Int(90, 30);
            GuildLevel.ForeColour = Color.white;
            GuildLevel.DrawFormat = TextAnchor.MiddleCenter;
            GuildLevel.IsControl = false;

            GuildPeoNum = DXManager.InitObject<DXLabel>();
            GuildPeoNum.Parent = this;
            GuildPeoNum.AutoSize = false;
            GuildPeoNum.Location = new Vector2Int(GuildLevel.Location.x + 80, 0);
            GuildPeoNum.Size = new Vector2Int(70, 30);
            GuildPeoNum.ForeColour = Color.white;
            GuildPeoNum.DrawFormat = TextAnchor.MiddleCenter;
            GuildPeoNum.IsControl = false;

            DegreeOfProsperity = DXManager.InitObject<DXLabel>();
            DegreeOfProsperity.Parent = this;
            DegreeOfProsperity.AutoSize = false;
            DegreeOfProsperity.Location = new Vector2Int(GuildPeoNum.Location.x + 80, 0);
            DegreeOfProsperity.Size = new Vector2Int(70, 30);
            DegreeOfProsperity.ForeColour = Color.white;
            DegreeOfProsperity.DrawFormat = TextAnchor.MiddleCenter;
            DegreeOfProsperity.IsControl = false;

            PresidentName = DXManager.InitObject<DXLabel>();
            PresidentName.Parent = this;
            PresidentName.AutoSize = false;
            PresidentName.Location = new Vector2Int(DegreeOfProsperity.Location.x + 80, 0);
            PresidentName.Size = new Vector2Int(70, 30);
            PresidentName.ForeColour = Color.white;
            PresidentName.DrawFormat = TextAnchor.MiddleLeft;
            PresidentName.IsControl = false;

            Operation = DXManager.InitObject<DXLabel>();
            Operation.Parent = this;
            Operation.AutoSize = false;
            Operation.Location = new Vector2Int(PresidentName.Location.x + 80, 0);
            Operation.Size = new Vector2Int(70, 30);
            Operation.ForeColour = Color.white;
            Operation.DrawFormat = TextAnchor.MiddleLeft;
            Operation.IsControl = false;

            OperationBtn = DXManager.InitObject<DXButton>();
            OperationBtn.Parent = this;
            // Shares the Operation column's x of 400. The y of 10 places the button lower in the
            // 60-high row than the labels.
            OperationBtn.Location = new Vector2Int(PresidentName.Location.x + 80, 10);
            OperationBtn.ButtonType = ButtonType.SmallButton;
            OperationBtn.Label.Text = "加入行会";
            OperationBtn.Size = new Vector2Int(70, SmallButtonHeight);
            // The handler reads the button's caption, so changing the caption text here changes
            // which branch a click takes.
            OperationBtn.MouseClick += OperationBtn_MouseClick;
        }

        /// <summary>
        /// Chooses the action by comparing the caption with two fixed strings. Any other caption
        /// does nothing.
        /// </summary>
        private void OperationBtn_MouseClick(object sender, PointerEventData e)
        {
            if (OperationBtn.Label.Text == "加入行会")
            {
                // The guild and president names are taken from what the labels currently show, not
                // from Rank. A row still showing placeholders would send those texts.
                C.JoinGuild p = new C.JoinGuild { GuildName = GuildName.Text, PresidentName = PresidentName.Text };
                CEnvir.Enqueue(p);
            }
            else if (OperationBtn.Label.Text == "操作")
            {
                GameScene.Game.WarOrAllianceOrHostilityBox.Visible = !GameScene.Game.WarOrAllianceOrHostilityBox.Visible;
                // Centres the box in the game scene with integer division. For example, a
                // 1024-wide scene and a 400-wide box give x = (1024 - 400) / 2 = 312. The box is
                // recentred on every click, including the click that hides it.
                GameScene.Game.WarOrAllianceOrHostilityBox.Location = new Vector2Int((GameScene.Game.Size.x - GameScene.Game.WarOrAllianceOrHostilityBox.Size.x) / 2, (GameScene.Game.Size.y - GameScene.Game.WarOrAllianceOrHostilityBox.Size.y) / 2);
                if (GameScene.Game.WarOrAllianceOrHostilityBox.Visible)
                {
                    // The guild name is passed only when the click opens the box.
                    GameScene.Game.WarOrAllianceOrHostilityBox.GuildName = GuildName.Text;
                }
            }
        }
        /// <summary>
        /// Calls the base first, then on disposing clears the backing fields and event handlers so
        /// subscribers are released. Each child is disposed only if it exists and is not already
        /// disposed, which covers a header row's OperationBtn. Each field is then set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                _Header = default;
                HeaderChanged = null;
                _Rank = default;
                RankChanged = null;
                _Loading = default;
                LoadingChanged = null;

                if (GuildName != null)
                {
                    if (!GuildName.IsDisposed)
                        GuildName.Dispose();
                    GuildName = null;
                }

                if (GuildLevel != null)
                {
                    if (!GuildLevel.IsDisposed)
                        GuildLevel.Dispose();
                    GuildLevel = null;
                }

                if (GuildPeoNum != null)
                {
                    if (!GuildPeoNum.IsDisposed)
                        GuildPeoNum.Dispose();
                    GuildPeoNum = null;
                }

                if (DegreeOfProsperity != null)
                {
                    if (!DegreeOfProsperity.IsDisposed)
                        DegreeOfProsperity.Dispose();
                    DegreeOfProsperity = null;
                }

                if (PresidentName != null)
                {
                    if (!PresidentName.IsDisposed)
                        PresidentName.Dispose();
                    PresidentName = null;
                }

                if (Operation != null)
                {
                    if (!Operation.IsDisposed)
                        Operation.Dispose();
                    Operation = null;
                }

                if (OperationBtn != null)
                {
                    if (!OperationBtn.IsDisposed)
                        OperationBtn.Dispose();
                    OperationBtn = null;
                }
            }
        }
    }
}
