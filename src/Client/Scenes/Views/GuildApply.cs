/*
 * Shows one row of a list of join applications: four labels hold an index, a name, a level and a
 * gender, and two buttons send an AgreeApplyJoinGuild or RejectApplyJoinGuild packet for the index
 * shown. The same control takes one of three looks through its properties. Header turns it into a
 * column-title row without buttons, Loading fills every label with placeholder text, and Rank
 * fills the labels from an Inspect value. Each setter runs its handler only when the value really
 * changes, and Awake must run first because the handlers write to the labels it creates.
 */
using Client.Controls;
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Scenes.Views
{
    public sealed class GuildApply : DXControl
    {
        #region Properties

        #region Header

        public bool Header
        {
            get { return _Header; }
            set
            {
                // Setting the same value again is ignored, so the handler and HeaderChanged run
                // only on a real change.
                if (_Header == value) return;

                bool oldValue = _Header;
                _Header = value;

                OnHeaderChanged(oldValue, value);
            }
        }
        private bool _Header;

        public event EventHandler<EventArgs> HeaderChanged;
        /// <summary>
        /// Applies the column-title look on any change, whatever nValue is: fixed caption text, no
        /// background texture and a shared caption colour.
        /// </summary>
        public void OnHeaderChanged(bool oValue, bool nValue)
        {
            NameLabel.Text = "角色名称";
            LevelLabel.Text = "角色等级";
            GenderLabel.Text = "角色性别";
            IndexLabel.Text = "序号";
            DrawTexture = false;
            NameLabel.ForeColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
            LevelLabel.ForeColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
            GenderLabel.ForeColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
            IndexLabel.ForeColour = new Color(0.7764706f, 0.6509804f, 0.3882353f);
            // The buttons are disposed here but the fields keep their references, so Dispose later
            // checks IsDisposed before disposing them again.
            DetermineBtn.Dispose();
            CancelBtn.Dispose();
            HeaderChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion


        #region RankInfo

        public Inspect Rank
        {
            get { return _Rank; }
            set
            {
                if (_Rank == value) return;

                Inspect oldValue = _Rank;
                _Rank = value;

                OnRankChanged(oldValue, value);
            }
        }
        private Inspect _Rank;

        public event EventHandler<EventArgs> RankChanged;
        /// <summary>
        /// Reads Rank rather than nValue. A null Rank blanks the labels and returns early, so
        /// RankChanged is raised only when a Rank is set.
        /// </summary>
        public void OnRankChanged(Inspect oValue, Inspect nValue)
        {
            if (Rank == null)
            {
                NameLabel.Text = "";
                LevelLabel.Text = "";
                GenderLabel.Text = "";
                IndexLabel.Text = "";
                // A cleared row stays visible only while Loading is true, so it can keep showing
                // its placeholder text.
                Visible = !Loading;
                return;
            }

            Visible = true;
            NameLabel.Text = Rank.Name.ToString();
            LevelLabel.Text = Rank.Level.ToString();
            IndexLabel.Text = Rank.Index.ToString();
            // Gender is matched by its ToString name. Any value other than Male or Female leaves
            // GenderLabel with the text it had before.
            if (Rank.Gender.ToString() == "Male") GenderLabel.Text = "男";
            else if (Rank.Gender.ToString() == "Female") GenderLabel.Text = "女";
            NameLabel.ForeColour = new Color(0.7529412f, 0.7529412f, 0.7529412f);
            LevelLabel.ForeColour = new Color(0.7529412f, 0.7529412f, 0.7529412f);
            GenderLabel.ForeColour = new Color(0.7529412f, 0.7529412f, 0.7529412f);
            IndexLabel.ForeColour = new Color(0.7529412f, 0.7529412f, 0.7529412f);
            Visible = true;
            RankChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Loading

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
        private bool _Loading;

        public event EventHandler<EventArgs> LoadingChanged;
        /// <summary>
        /// The _Loading field is already updated before this handler runs, which the nested Rank
        /// reset below relies on.
        /// </summary>
        public void OnLoadingChanged(bool oValue, bool nValue)
        {
            if (!Loading)
            {
                // When loading ends, a row that already received a Rank keeps its data and stays
                // visible. Only an empty row is blanked and hidden.
                if (Rank == null)
                {
                    NameLabel.Text = "";
                    LevelLabel.Text = "";
                    GenderLabel.Text = "";
                    IndexLabel.Text = "";
                    Visible = false;
                }
                LoadingChanged?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Clearing Rank runs OnRankChanged, which sees Loading as true and so keeps the row
            // visible, before the placeholder text replaces the blank labels.
            Rank = null;
            NameLabel.Text = "更新中...";
            NameLabel.ForeColour = new Color(1f, 0.64705884f, 0f);
            LevelLabel.Text = "更新中...";
            LevelLabel.ForeColour = new Color(1f, 0.64705884f, 0f);
            GenderLabel.Text = "更新中...";
            GenderLabel.ForeColour = new Color(1f, 0.64705884f, 0f);
            IndexLabel.Text = "更新中...";
            IndexLabel.ForeColour = new Color(1f, 0.64705884f, 0f);
            Visible = true;
            LoadingChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        #endregion

        #region Controls

        public DXLabel NameLabel, LevelLabel, GenderLabel, IndexLabel;
        public DXButton DetermineBtn, CancelBtn;

        #endregion
        protected override void Awake()
        {
            base.Awake();
            name = "GuildApply";
            // The row is 500 by 60. Labels fill the top 30 pixels and both buttons sit 10 pixels
            // down.
            Size = new Vector2Int(500, 60);

            #region Label
            IndexLabel = DXManager.InitObject<DXLabel>();
            IndexLabel.Parent = this;
            IndexLabel.AutoSize = false;
            IndexLabel.Location = new Vector2Int(20, 0);
            IndexLabel.Size = new Vector2Int(70, 30);
            IndexLabel.ForeColour = Color.white;
            IndexLabel.DrawFormat = TextAnchor.MiddleLeft;
            IndexLabel.IsControl = false;
            NameLabel = DXManager.InitObject<DXLabel>();
            NameLabel.Parent = this;
            NameLabel.AutoSize = false;
            // Each column starts 80 pixels after the one before, so Index is at x 20, Name at 100,
            // Level at 180, Gender at 260 and the first button at 340.
            NameLabel.Location = new Vector2Int(IndexLabel.Location.x + 80, 0);
            NameLabel.Size = new Vector2Int(70, 30);
            NameLabel.ForeColour = Color.white;
            NameLabel.DrawFormat = TextAnchor.MiddleLeft;
            NameLabel.IsControl = false;
            LevelLabel = DXManager.InitObject<DXLabel>();
            LevelLabel.Parent = this;
            LevelLabel.AutoSize = false;
            LevelLabel.Location = new Vector2Int(NameLabel.Location.x + 80, 0);
            LevelLabel.Size = new Vector2Int(90, 30);
            LevelLabel.ForeColour = Color.white;
            LevelLabel.DrawFormat = TextAnchor.MiddleLeft;
            LevelLabel.IsControl = false;
            GenderLabel = DXManager.InitObject<DXLabel>();
            GenderLabel.Parent = this;
            GenderLabel.AutoSize = false;
            GenderLabel.Location = new Vector2Int(LevelLabel.Location.x + 80, 0);
            GenderLabel.Size = new Vector2Int(90, 30);
            GenderLabel.ForeColour = Color.white;
            GenderLabel.DrawFormat = TextAnchor.MiddleLeft;
            GenderLabel.IsControl = false;
            #endregion
            #region Buttons

            DetermineBtn = DXManager.InitObject<DXButton>();
            DetermineBtn.Parent = this;
            DetermineBtn.Location = new Vector2Int(GenderLabel.Location.x + 80, 10);
            DetermineBtn.ButtonType = ButtonType.SmallButton;
            DetermineBtn.Label.Text = "确定";
            DetermineBtn.Size = new Vector2Int(50, SmallButtonHeight);
            DetermineBtn.MouseClick += (o, e) =>
            {
                // Caption text, placeholder text or an empty label does not parse as a ushort, so
                // the click does nothing. For example, "42" sends Index = 42.
                if (!ushort.TryParse(IndexLabel.Text, out ushort index)) return;
                CEnvir.Enqueue(new AgreeApplyJoinGuild() { Index = index });
                // The row disposes itself once the packet is queued, so each application can be
                // answered only once from this row.
                Dispose();
            };
            CancelBtn = DXManager.InitObject<DXButton>();
            CancelBtn.Parent = this;
            // Sits 100 pixels after the first button, at x 440.
            CancelBtn.Location = new Vector2Int(DetermineBtn.Location.x + 100, 10);
            CancelBtn.ButtonType = ButtonType.SmallButton;
            CancelBtn.Label.Text = "取消";
            CancelBtn.Size = new Vector2Int(50, SmallButtonHeight);
            CancelBtn.MouseClick += (o, e) =>
            {
                if (!ushort.TryParse(IndexLabel.Text, out ushort index)) return;
                CEnvir.Enqueue(new RejectApplyJoinGuild() { Index = index });
                Dispose();
            };
            #endregion
        }
        /// <summary>
        /// The base class is disposed first, then the state and event handlers are cleared so no
        /// subscriber is kept alive by this row.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _Header = false;
                HeaderChanged = null;
                _Rank = null;
                RankChanged = null;
                _Loading = false;
                LoadingChanged = null;
                // Every child is checked for null and for IsDisposed, because a Header change may
                // already have disposed the buttons.
                if (IndexLabel != null)
                {
                    if (!IndexLabel.IsDisposed)
                        IndexLabel.Dispose();
                    IndexLabel = null;
                }
                if (NameLabel != null)
                {
                    if (!NameLabel.IsDisposed)
                        NameLabel.Dispose();
                    NameLabel = null;
                }
                if (LevelLabel != null)
                {
                    if (!LevelLabel.IsDisposed)
                        LevelLabel.Dispose();
                    LevelLabel = null;
                }
                if (GenderLabel != null)
                {
                    if (!GenderLabel.IsDisposed)
                        GenderLabel.Dispose();
                    GenderLabel = null;
                }
                if (DetermineBtn != null)
                {
                    if (!DetermineBtn.IsDisposed)
                        DetermineBtn.Dispose();
                    DetermineBtn = null;
                }
                if (CancelBtn != null)
                {
                    if (!CancelBtn.IsDisposed)
                        CancelBtn.Dispose();
                    CancelBtn = null;
                }
            }
        }
    }
}
