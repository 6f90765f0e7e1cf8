/*
 * Builds a small borderless, transparent, fixed-position strip of three buttons laid out left to
 * right. The quest button toggles the game's quest task box. The daily-tasks button sends a
 * request to the server. The arrow collapses or expands the strip together with the task widget
 * box. Layout is chained, so each button's x position comes from the one before it. Disposal
 * releases all three buttons.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Network;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Client.Scenes.Views
{
    public sealed class QuestTrackerDialog : DXWindow
    {

        #region Properties

        public override WindowType Type => WindowType.QuestTrackerBox;

        public override bool CustomSize => true;

        public override bool AutomaticVisiblity => true;

        #endregion

        public DXButton ArrowBtn;
        public DXButton QuestBtn;
        public DXButton DailyTasksBtn;

        #region Methods

        /// <summary>
        /// Runs after Awake, so the edge and texture settings here override anything the base
        /// window set up there. Only the buttons stay visible.
        /// </summary>
        void Start()
        {
            ClearDrawEdges();
            DrawTexture = false;
        }



        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "QuestTrackerDialog";
            HasTitle = false;
            HasFooter = false;
            HasTopBorder = false;

            TitleLabel.Visible = false;
            CloseButton.Visible = false;
            Opacity = 0F;
            AllowResize = false;
            Movable = false;

            // The strip keeps this size. Resizing and moving are turned off just above.
            Size = new Vector2Int(100, 36);
            QuestBtn = DXManager.InitObject<DXButton>();
            QuestBtn.Parent = this;
            QuestBtn.LibraryFile = LibraryFile.GameInter;
            QuestBtn.Index = 8125;
            QuestBtn.Location = new Vector2Int(0, 0);
            QuestBtn.Label.ForeColour = Color.white;
            QuestBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(12F));
            QuestBtn.Label.Text = "任务";
            QuestBtn.Visible = true;
            QuestBtn.MouseClick += (o, e) =>
            {
                GameScene.Game.QuestTaskBox.Visible = !GameScene.Game.QuestTaskBox.Visible;
            };
            DailyTasksBtn = DXManager.InitObject<DXButton>();
            DailyTasksBtn.Parent = this;
            DailyTasksBtn.LibraryFile = LibraryFile.GameInter;
            DailyTasksBtn.Index = 8125;
            // Placed directly after the quest button, using that button's width at this moment.
            DailyTasksBtn.Location = new Vector2Int(QuestBtn.Location.x + QuestBtn.Size.x, 0);
            DailyTasksBtn.Label.ForeColour = Color.white;
            DailyTasksBtn.Label.Font = new Client.Controls.Font(CEnvir.font, CEnvir.FontSize(12F));
            DailyTasksBtn.Label.Text = "日常任务";
            DailyTasksBtn.Visible = true;
            // FixedSize keeps the 85-pixel width set next. The arrow's x position is derived from
            // that width, so it stays at the daily-tasks x plus 85.
            DailyTasksBtn.FixedSize = true;
            DailyTasksBtn.Size = new Vector2Int(85, 36);
            DailyTasksBtn.MouseClick += (o, e) =>
            {
                // This only queues a packet. Nothing in this dialog changes locally.
                CEnvir.Enqueue(new C.DailyTasks());
            };
            ArrowBtn = DXManager.InitObject<DXButton>();
            ArrowBtn.Parent = this;
            ArrowBtn.LibraryFile = LibraryFile.GameInter;
            ArrowBtn.Index = 7830;
            ArrowBtn.Location = new Vector2Int(DailyTasksBtn.Location.x + DailyTasksBtn.Size.x, 2);
            ArrowBtn.Visible = true;
            ArrowBtn.MouseClick += (o, e) =>
            {
                // The arrow's image index doubles as the collapsed flag: 7831 means collapsed and
                // 7830 means expanded. Each click swaps the index and the layout together.
                if (ArrowBtn.Index == 7831)
                {
                    ArrowBtn.Index = 7830;
                    QuestBtn.Visible = true;
                    DailyTasksBtn.Visible = true;
                    // On expanding, the arrow returns to just after the daily-tasks button, at its
                    // x plus 85.
                    ArrowBtn.Location = new Vector2Int(DailyTasksBtn.Location.x + DailyTasksBtn.Size.x, 2);
                    GameScene.Game.UITaskWidgetBox.Visible = true;
                }
                else
                {
                    ArrowBtn.Index = 7831;
                    QuestBtn.Visible = false;
                    DailyTasksBtn.Visible = false;
                    // On collapsing, the arrow slides to x = 0, so it sits alone where the hidden
                    // quest button was.
                    ArrowBtn.Location = new Vector2Int(0, 2);
                    GameScene.Game.UITaskWidgetBox.Visible = false;
                }

            };
        }
        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);
            // Moving to last sibling draws this window above its siblings after a click.
            transform.SetAsLastSibling();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Buttons are released only on explicit disposal. Each field is set to null so a
            // repeated call skips it.
            if (!disposing) return;

            if (ArrowBtn != null)
            {
                if (!ArrowBtn.IsDisposed)
                    ArrowBtn.Dispose();

                ArrowBtn = null;
            }
            if (QuestBtn != null)
            {
                if (!QuestBtn.IsDisposed)
                    QuestBtn.Dispose();

                QuestBtn = null;
            }
            if (DailyTasksBtn != null)
            {
                if (!DailyTasksBtn.IsDisposed)
                    DailyTasksBtn.Dispose();

                DailyTasksBtn = null;
            }
        }

        #endregion


    }
}
