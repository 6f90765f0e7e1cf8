/*
 * Builds and runs a see-through strip of activity shortcut buttons beside the game view. Awake
 * creates three ActivityGrid prefabs stacked in a column and fills each with image buttons. It
 * also builds a separate ActivityViewDialog that holds a two-row panel of further buttons. Each
 * button is a hidden background cell holding an icon and, often, a red-dot tip. Clicking an icon
 * usually toggles a window on GameScene.Game, records it as DXWindow.HideWindow when it opens, and
 * queues a request packet through CEnvir. ChangeTip folds the panel's tips into one badge, and
 * Update ticks the online-reward and red-envelope countdowns every frame.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client.Envir;
using Client.Scenes;
using Client.UserModels;
using SingleInstance;

namespace Client.Controls
{
    /// <summary>
    /// Window with no title, footer or top border that cannot be moved; it exists to own and lay
    /// out the shortcut buttons rather than to show content of its own.
    /// </summary>
    public class TopButtonArrayDialog : DXWindow
    {
        #region Properties
        /// <summary>
        /// These three overrides return constants: no window type, no custom size, and automatic
        /// visibility switched on.
        /// </summary>
        public override WindowType Type
        {
            get { return WindowType.None; }
        }

        public override bool CustomSize
        {
            get { return false; }
        }

        public override bool AutomaticVisiblity
        {
            get { return true; }
        }
        #endregion
        #region Action
        #region 活动轮播模块
        #region 高空格子
        /// <summary>
        /// Toggle at the right edge of the top grid that hides or shows all three grids; its image
        /// index flips between 7830 and 7831 to show the current state.
        /// </summary>
        public DXImageControl HideImage;

        /// <summary>
        /// Icon that opens ActivityView; the badge declared next to it is set only by ChangeTip and
        /// starts hidden.
        /// </summary>
        public DXImageControl ActicityImage;
        public DXImageControl ActicityTips;



        /// <summary>
        /// Background cells of the recharge and donation buttons; unlike most cells, which are
        /// locals in Awake, these are fields, so Dispose can release them.
        /// </summary>
        public DXImageControl dxRecharg;
        public DXImageControl dxGenerous;
        public DXImageControl RechargeImage;
        public DXImageControl GenerousImage;

        //预充值
        public DXImageControl PrepaidImage;
        /// <summary>
        /// Red dot on the prepaid button; it is hidden when the prepaid box is opened from that
        /// button.
        /// </summary>
        public DXImageControl PrepaidTips;

        /// <summary>
        /// Button that shares OnlineRewardsBox with WelfareImage. Update sets OnlineRedTips when a
        /// reward node's countdown reaches zero, and clears it when the box is opened or a node has
        /// status 1.
        /// </summary>
        public DXImageControl OnlineRewardsImage;
        public DXImageControl OnlineRedTips;

        //微信兑换


        public DXImageControl dxwx;

        /// <summary>
        /// Toggles WeChatAttentionBox when clicked; it sends no packet and does not set HideWindow.
        /// </summary>
        public DXImageControl WXExchangeImage;

        //红包
        public DXImageControl RedEnvelopes;
        /// <summary>
        /// RedEnvelopes is itself the grid cell, with no separate background cell, and has no click
        /// handler here; its tip sits lower than the other tips.
        /// </summary>
        public DXImageControl RedEnvelopesTips;

        //每日签到
        public DXImageControl DailyAttendance;
        public DXImageControl dxDailyAttendanceTips;

        //沙城战场
        public DXImageControl SendCityImage;
        //日常活动
        public DXImageControl DailyActivityImage;
        public DXImageControl DailyActivityTips;



        //积分抽
        public DXImageControl TreasureHuntImage;

        //福利活动
        public DXImageControl WelfareImage;
        public DXImageControl WelfareTips;


        //充值排行活动
        public DXImageControl RechargeRankingImage;

        //副本探秘
        public DXImageControl DungeonImage;
        /// <summary>
        /// DungeonTips, DailyActivityTips, WelfareTips, OnlineRedTips and dxDailyAttendanceTips are
        /// the five panel tips whose visibility ChangeTip ORs together.
        /// </summary>
        public DXImageControl DungeonTips;

        //战力排行
        public DXImageControl DailyRankingImage;
        /// <summary>
        /// Button key sent in an NPCButton packet when DailyRankingImage is clicked. It is read at
        /// click time, so whatever value it holds then is sent.
        /// </summary>
        public string DailyRankingkey;
        //花名册
        public DXImageControl FlowerListImage;

        //每日限额
        public DXImageControl DayQuotaImage;

        public string RedPacketKey;
        #endregion
        #region 浮动窗
        //普通活动视图
        public ActivityViewDialog ActivityView;
        #endregion
        /// <summary>
        /// AutoAttack component of a prefab instance that Awake creates inactive; it is kept so it
        /// can be reached later and is destroyed in Dispose.
        /// </summary>
        public AutoAttack m_AutoAttack;
        #region Prefabs

        /// <summary>
        /// Three ActivityGrid prefab instances form the right-hand column, 74 units apart
        /// vertically (y = 0, -74, -148), each sized 100 by 70. Buttons land in them through
        /// transform parenting, so each prefab controls the layout of its row.
        /// </summary>
        public GameObject TopGrid;
        public GameObject MidGrid;
        public GameObject BotGrid;

        #endregion
        #endregion

        /// <summary>
        /// Builds every control once. The order matters because later steps read earlier ones:
        /// panel cells use ActivityView.m_tran, and HideImage is placed from TopGrid's position and
        /// size.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "TopButtonArrayDialog";

            HasTitle = false;
            HasFooter = false;
            HasTopBorder = false;

            TitleLabel.Visible = false;
            CloseButton.Visible = false;

            // Opacity 0 hides the window's own background; only the buttons placed on it are seen.
            Opacity = 0.0f;
            BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
            ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
            Movable = false;
            Size = new Vector2Int(450, 138);

            // Resources.Load returns the prefab asset and Instantiate clones it. The 'as
            // GameObject' cast yields null if the asset is missing or of another type, and the
            // next line would then throw.
            TopGrid = GameObject.Instantiate(Resources.Load("Prefabs/ActivityGrid")) as GameObject;
            TopGrid.transform.SetParent(transform);
            TopGrid.transform.localPosition = new Vector3(325, 0);
            TopGrid.GetComponent<RectTransform>().sizeDelta = new Vector2Int(100, 70);

            MidGrid = GameObject.Instantiate(Resources.Load("Prefabs/ActivityGrid")) as GameObject;
            MidGrid.transform.SetParent(transform);
            MidGrid.transform.localPosition = new Vector3(325, -74);
            MidGrid.GetComponent<RectTransform>().sizeDelta = new Vector2Int(100, 70);

            BotGrid = GameObject.Instantiate(Resources.Load("Prefabs/ActivityGrid")) as GameObject;
            BotGrid.transform.SetParent(transform);
            BotGrid.transform.localPosition = new Vector3(325, -148);
            BotGrid.GetComponent<RectTransform>().sizeDelta = new Vector2Int(100, 70);

            // ActivityView hangs off the game scene, not this window, and is centred with integer
            // division: for a scene 1024 wide and a view 460 wide, x = (1024 - 460) / 2 = 282.
            ActivityView = DXManager.InitObject<ActivityViewDialog>();
            ActivityView.Parent = GameScene.Game;
            ActivityView.Location = new Vector2Int((GameScene.Game.Size.x - ActivityView.Size.x) / 2, (GameScene.Game.Size.y - ActivityView.Size.y) / 2);
            ActivityView.Visible = false;

            #region 创建高空表格
            #region 预充值

            // Every button follows the same pattern. A background cell (ProgUse index 166) has
            // this window as its DX Parent, but its Unity transform sits in a grid, so the grid
            // prefab arranges it. The cell starts hidden, and the icon and tip are DX children of
            // it.
            DXImageControl dxImageControl1;
            dxImageControl1 = DXManager.InitObject<DXImageControl>();
            dxImageControl1.Parent = this;
            dxImageControl1.transform.SetParent(TopGrid.transform);
            dxImageControl1.LibraryFile = LibraryFile.ProgUse;
            dxImageControl1.Index = 166;
            dxImageControl1.Visible = false;

            
            PrepaidImage = DXManager.InitObject<DXImageControl>();
            PrepaidImage.Parent = dxImageControl1;
            PrepaidImage.LibraryFile = LibraryFile.ProgUse;
            PrepaidImage.Index = 167;
            PrepaidImage.Location = new Vector2Int(0, 0);
            PrepaidImage.gameObject.name = "PrepaidImage";
            // Opens or closes UIPrepaidBox with an explicit if/else; only the opening branch
            // records it as HideWindow and clears the red dot.
            PrepaidImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                if (GameScene.Game.UIPrepaidBox.Visible)
                {
                    GameScene.Game.UIPrepaidBox.Visible = false;
                }
                else
                {
                    GameScene.Game.UIPrepaidBox.Visible = true;
                    DXWindow.HideWindow = GameScene.Game.UIPrepaidBox;
                    PrepaidTips.Visible = false;
                }

            });

            PrepaidTips = DXManager.InitObject<DXImageControl>();
            PrepaidTips.Parent = dxImageControl1;
            PrepaidTips.LibraryFile =LibraryFile.GameInter;
            PrepaidTips.Index = 8119;
            // Tips sit 48 units to the right of the icon's origin inside the same cell, so the dot
            // overlaps the icon's corner area.
            PrepaidTips.Location = new Vector2Int(48, 0);
            PrepaidTips.gameObject.name = "PrepaidTips";
            
            PrepaidTips.Visible = false;
            #endregion

            #region 充值排行榜
            DXImageControl dxImageControl2;
            dxImageControl2 = DXManager.InitObject<DXImageControl>();
            dxImageControl2.Parent = this;
            dxImageControl2.transform.SetParent(TopGrid.transform);
            dxImageControl2.LibraryFile = LibraryFile.ProgUse;
            dxImageControl2.Index = 166;
            dxImageControl2.Visible = false;
            RechargeRankingImage = DXManager.InitObject<DXImageControl>();
            RechargeRankingImage.Parent = dxImageControl2;
            RechargeRankingImage.LibraryFile = LibraryFile.ProgUse;
            RechargeRankingImage.Index = 179;
            RechargeRankingImage.Location = new Vector2Int(0, 0);
            RechargeRankingImage.gameObject.name = "RechargeRankingImage";
            RechargeRankingImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Only sends ClickRankingActivity; nothing is opened locally by this click.
                CEnvir.Enqueue(new ClickRankingActivity { });
            });
            #endregion

            #region 积分抽
            DXImageControl dxImageControl3;
            dxImageControl3 = DXManager.InitObject<DXImageControl>();
            dxImageControl3.Parent = this;
            dxImageControl3.transform.SetParent(TopGrid.transform);
            dxImageControl3.LibraryFile = LibraryFile.ProgUse;
            dxImageControl3.Index = 166;
            dxImageControl3.Visible = false;
            TreasureHuntImage = DXManager.InitObject<DXImageControl>();
            TreasureHuntImage.Parent = dxImageControl3;
            TreasureHuntImage.LibraryFile = LibraryFile.ProgUse;
            TreasureHuntImage.Index = 172;
            TreasureHuntImage.Location = new Vector2Int(0, 0);
            TreasureHuntImage.gameObject.name = "TreasureHuntImage";

            // Toggles TreasureHuntBox and sends OpenPrize only when it becomes visible.
            TreasureHuntImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                GameScene.Game.TreasureHuntBox.Visible = !GameScene.Game.TreasureHuntBox.Visible;
                if (GameScene.Game.TreasureHuntBox.Visible)
                {
                    CEnvir.Enqueue(new OpenPrize { });
                    DXWindow.HideWindow = GameScene.Game.TreasureHuntBox;
                }
                // Coupons are counted on every click, whether opening or closing: Count is summed
                // over inventory cells whose item has InfoIndex 1722, and empty cells are skipped.
                // Two stacks of 3 and 4 give 7.
                int luckQuantity = 0;
                foreach (DXItemCell item in GameScene.Game.InventoryBox.Grid.Grid)
                {
                    if (item.Item == null)
                        continue;
                    if(item.Item.InfoIndex == 1722)
                    {
                        luckQuantity += (int)item.Item.Count;
                    }
                }
                // The label uses a Chinese format string with the coupon total filling {0}.
                GameScene.Game.TreasureHuntBox.TreasureHuntCouponLabel.Text = string.Format("拥有的寻宝券{0}张", luckQuantity);

            });
            #endregion

            #region 战力排行
            DXImageControl dxImageControl4;
            dxImageControl4 = DXManager.InitObject<DXImageControl>();
            dxImageControl4.Parent = this;
            dxImageControl4.transform.SetParent(TopGrid.transform);
            dxImageControl4.LibraryFile = LibraryFile.ProgUse;
            dxImageControl4.Index = 166;
            dxImageControl4.Visible = false;
            DailyRankingImage = DXManager.InitObject<DXImageControl>();
            DailyRankingImage.Parent = dxImageControl4;
            DailyRankingImage.LibraryFile = LibraryFile.ProgUse;
            DailyRankingImage.Index = 201;
            DailyRankingImage.Location = new Vector2Int(0, 0);
            DailyRankingImage.gameObject.name = "DailyRankingImage";
            DailyRankingImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Closes the NPC box, then queues an @EXIT button before the ranking key, so the
                // exit packet always goes out ahead of the ranking request.
                GameScene.Game.NPCBox.Visible = false;
                CEnvir.Enqueue(new NPCButton() { Key = "@EXIT" });
                CEnvir.Enqueue(new NPCButton() { Key = DailyRankingkey });


            });
            #endregion

            #region 花名册
            DXImageControl dxImageControl5;
            dxImageControl5 = DXManager.InitObject<DXImageControl>();
            dxImageControl5.Parent = this;
            dxImageControl5.transform.SetParent(TopGrid.transform);
            dxImageControl5.LibraryFile = LibraryFile.ProgUse;
            dxImageControl5.Index = 166;
            dxImageControl5.Visible = false;
            FlowerListImage = DXManager.InitObject<DXImageControl>();
            FlowerListImage.Parent = dxImageControl5;
            FlowerListImage.LibraryFile = LibraryFile.ProgUse;
            FlowerListImage.Index = 203;
            FlowerListImage.Location = new Vector2Int(0, 0);
            FlowerListImage.gameObject.name = "FlowerListImage";
            FlowerListImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Toggles UIFlowerListBox but sends SelectFlowerList on every click, including the
                // one that closes it; HideWindow is not set here.
                GameScene.Game.UIFlowerListBox.Visible = !GameScene.Game.UIFlowerListBox.Visible;
                CEnvir.Enqueue(new Library.Network.ClientPackets.SelectFlowerList { });
            });
            #endregion
            #endregion
            #region 创建中空表格

            #region 开服礼包
            #region 活动视图
            // Middle grid: the button that opens the ActivityView panel, followed by the recharge
            // and donation buttons.
            DXImageControl dxImageControl6;
            dxImageControl6 = DXManager.InitObject<DXImageControl>();
            dxImageControl6.Parent = this;
            dxImageControl6.transform.SetParent(MidGrid.transform);
            dxImageControl6.LibraryFile = LibraryFile.ProgUse;
            dxImageControl6.Index = 166;
            dxImageControl6.Visible = false;
            ActicityImage = DXManager.InitObject<DXImageControl>();
            ActicityImage.Parent = dxImageControl6;
            ActicityImage.LibraryFile = LibraryFile.ProgUse;
            ActicityImage.Index = 169;
            ActicityImage.Location = new Vector2Int(0, 0);
            ActicityImage.gameObject.name = "ActicityImage";
            ActicityImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // ActivityView is the floating panel whose cells are built further down; opening
                // it records it as HideWindow.
                ActivityView.Visible = !ActivityView.Visible;
                if (ActivityView.Visible)
                {
                    DXWindow.HideWindow = ActivityView;
                }

            });

            ActicityTips = DXManager.InitObject<DXImageControl>();
            ActicityTips.Parent = dxImageControl6;
            ActicityTips.LibraryFile = LibraryFile.GameInter;
            ActicityTips.Index = 8119;
            ActicityTips.Location = new Vector2Int(48, 0);
            ActicityTips.gameObject.name = "ActicityTips";
            ActicityTips.Visible = false;

            #endregion
            #region 充值可用
            dxRecharg = DXManager.InitObject<DXImageControl>();
            dxRecharg.Parent = this;
            dxRecharg.transform.SetParent(MidGrid.transform);
            dxRecharg.LibraryFile = LibraryFile.ProgUse;
            dxRecharg.Index = 166;
            dxRecharg.Visible = false;

            RechargeImage = DXManager.InitObject<DXImageControl>();
            RechargeImage.Parent = dxRecharg;
            RechargeImage.LibraryFile = LibraryFile.ProgUse;
            RechargeImage.Index = 176;
            RechargeImage.Location = new Vector2Int(0, 0);
            RechargeImage.gameObject.name = "RechargeImage";
            RechargeImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {

                // Plain toggle of UiRechargeBox with no packet; only opening sets HideWindow.
                GameScene.Game.UiRechargeBox.Visible = !GameScene.Game.UiRechargeBox.Visible;
                if (GameScene.Game.UiRechargeBox.Visible)
                {
                    DXWindow.HideWindow = GameScene.Game.UiRechargeBox;
                }

            });

            #endregion
            #region 慈善募捐
            dxGenerous = DXManager.InitObject<DXImageControl>();
            dxGenerous.Parent = this;
            dxGenerous.transform.SetParent(MidGrid.transform);
            dxGenerous.LibraryFile = LibraryFile.ProgUse;
            dxGenerous.Index = 166;
            dxGenerous.Visible = false;

            GenerousImage = DXManager.InitObject<DXImageControl>();
            GenerousImage.Parent = dxGenerous;
            GenerousImage.LibraryFile = LibraryFile.ProgUse;
            GenerousImage.Index = 177;
            GenerousImage.Location = new Vector2Int(0, 0);
            GenerousImage.gameObject.name = "GenerousImage";
            GenerousImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                GameScene.Game.UiGenerousGiftBox.Visible = !GameScene.Game.UiGenerousGiftBox.Visible;
                if (GameScene.Game.UiGenerousGiftBox.Visible)
                {
                    DXWindow.HideWindow = GameScene.Game.UiGenerousGiftBox;
                }
            });
            #endregion
            #endregion

            #region 微信兑换
            // Bottom grid: WeChat exchange, red envelopes and daily quota, added in that order.
            dxwx = DXManager.InitObject<DXImageControl>();
            dxwx.Parent = this;
            dxwx.transform.SetParent(BotGrid.transform);
            dxwx.LibraryFile = LibraryFile.ProgUse;
            dxwx.Index = 166;
            dxwx.Visible = false;

            WXExchangeImage = DXManager.InitObject<DXImageControl>();
            WXExchangeImage.Parent = dxwx;
            WXExchangeImage.LibraryFile = LibraryFile.ProgUse;
            WXExchangeImage.Index = 196;
            WXExchangeImage.Location = Vector2Int.zero;
            WXExchangeImage.gameObject.name = "WXExchangeImage";
            // Lambda form of the same toggle used elsewhere, with no HideWindow bookkeeping.
            WXExchangeImage.MouseClick += (o, e) => GameScene.Game.WeChatAttentionBox.Visible = !GameScene.Game.WeChatAttentionBox.Visible;
            #endregion

            #region 红包提现
            RedEnvelopes = DXManager.InitObject<DXImageControl>();
            RedEnvelopes.Parent = this;
            RedEnvelopes.transform.SetParent(BotGrid.transform);
            RedEnvelopes.LibraryFile = LibraryFile.ProgUse;
            RedEnvelopes.Index = 198;
            RedEnvelopes.gameObject.name = "RedEnvelopes";
            RedEnvelopes.Visible = false;



            RedEnvelopesTips = DXManager.InitObject<DXImageControl>();
            RedEnvelopesTips.Parent = RedEnvelopes;
            RedEnvelopesTips.LibraryFile = LibraryFile.GameInter;
            RedEnvelopesTips.Index = 8119;
            RedEnvelopesTips.Location = new Vector2Int(48, 0);
            // localPosition is written right after Location, so in transform space the tip ends at
            // (48, -8), lower than the other tips.
            RedEnvelopesTips.transform.localPosition = new Vector3(48,-8,0);
            RedEnvelopesTips.gameObject.name = "RedEnvelopesTips";
            RedEnvelopesTips.Visible = false;
            #endregion

            #region 每日限额
            DXImageControl dxImageControl10;
            dxImageControl10 = DXManager.InitObject<DXImageControl>();
            dxImageControl10.Parent = this;
            dxImageControl10.transform.SetParent(BotGrid.transform);
            dxImageControl10.LibraryFile = LibraryFile.ProgUse;
            dxImageControl10.Index = 166;
            dxImageControl10.Visible = false;

            DayQuotaImage = DXManager.InitObject<DXImageControl>();
            DayQuotaImage.Parent = dxImageControl10;
            DayQuotaImage.LibraryFile = LibraryFile.ProgUse;
            DayQuotaImage.Index = 222;
            DayQuotaImage.Location = new Vector2Int(0, 0);
            DayQuotaImage.gameObject.name = "DayQuotaImage";
            // The icon is marked visible explicitly, while its parent cell dxImageControl10 still
            // starts hidden.
            DayQuotaImage.Visible = true;

            DayQuotaImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // DayQuota is requested only when the box becomes visible, after HideWindow is
                // set.
                GameScene.Game.DayQuotaBox.Visible = !GameScene.Game.DayQuotaBox.Visible;
                if (GameScene.Game.DayQuotaBox.Visible)
                {
                    DXWindow.HideWindow = GameScene.Game.DayQuotaBox;
                    CEnvir.Enqueue(new Library.Network.ClientPackets.DayQuota { });
                }
            });
            #endregion
            #endregion
            #region 创建地方活动模块
            #region 机器人挂机
            // The AutoAttack prefab is placed at (410, -276) under this window and deactivated at
            // once. GetComponent returns null if the prefab lacks AutoAttack, and the next call
            // would then throw.
            AutoAttack autoAttack;
            var obj = GameObject.Instantiate(Resources.Load("Prefabs/AutoAttack")) as GameObject;
            obj.transform.SetParent(transform);
            obj.transform.localPosition = new Vector3(410, -276);
            autoAttack = obj.GetComponent<AutoAttack>();
            autoAttack.gameObject.SetActive(false);
            m_AutoAttack = autoAttack;
            #endregion
            #region 日常活动窗
            // ActivityView cells form a 3-by-2 layout chained from this first cell at (10, 10).
            // Each next column adds 148 to x and the second row adds 104 to y, giving (158, 10),
            // (306, 10), (10, 114), (158, 114) and (306, 114).
            DXImageControl dxImageControlVIew;
            dxImageControlVIew = DXManager.InitObject<DXImageControl>();
            dxImageControlVIew.Parent = ActivityView;
            // The DX Parent is ActivityView while the transform goes under its m_tran, the same
            // split between logical parent and layout parent used for the grids.
            dxImageControlVIew.transform.SetParent(ActivityView.m_tran);
            dxImageControlVIew.LibraryFile = LibraryFile.ProgUse;
            dxImageControlVIew.Index = 166;
            dxImageControlVIew.Location = new Vector2Int(10, 10);
            dxImageControlVIew.Visible = false;
            SendCityImage = DXManager.InitObject<DXImageControl>();
            SendCityImage.Parent = dxImageControlVIew;
            SendCityImage.LibraryFile = LibraryFile.ProgUse;
            SendCityImage.Index = 171;
            SendCityImage.Location = new Vector2Int(0, 0);
            SendCityImage.gameObject.name = "SendCityImage";
            SendCityImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Toggles SandCityWarBox and sends ClickHotBloodedShacheng only when it opens.
                GameScene.Game.SandCityWarBox.Visible = !GameScene.Game.SandCityWarBox.Visible;
                if (GameScene.Game.SandCityWarBox.Visible)
                {
                    CEnvir.Enqueue(new Library.Network.ClientPackets.ClickHotBloodedShacheng() { });
                    DXWindow.HideWindow = GameScene.Game.SandCityWarBox;
                }
            });

            DXImageControl dxImageControl21;
            dxImageControl21 = DXManager.InitObject<DXImageControl>();
            dxImageControl21.Parent = ActivityView;
            dxImageControl21.transform.SetParent(ActivityView.m_tran);
            dxImageControl21.LibraryFile = LibraryFile.ProgUse;
            dxImageControl21.Index = 166;
            dxImageControl21.Location = new Vector2Int(dxImageControlVIew.Location.x + 148, dxImageControlVIew.Location.y);
            dxImageControl21.Visible = false;
            DungeonImage = DXManager.InitObject<DXImageControl>();
            DungeonImage.Parent = dxImageControl21;
            DungeonImage.LibraryFile = LibraryFile.ProgUse;
            DungeonImage.Index = 192;
            DungeonImage.Location = new Vector2Int(0, 0);
            DungeonImage.gameObject.name = "DungeonImage";
            DungeonImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // On open it sends ClickBossCopy, clears DungeonTips and then calls ChangeTip.
                // ChangeTip must run after the tip is cleared so the combined badge can turn off.
                GameScene.Game.DungeonBox.Visible = !GameScene.Game.DungeonBox.Visible;
                if (GameScene.Game.DungeonBox.Visible)
                {
                    CEnvir.Enqueue(new Library.Network.ClientPackets.ClickBossCopy { });
                    DXWindow.HideWindow = GameScene.Game.DungeonBox;
                    DungeonTips.Visible = false;
                    ChangeTip();

                }
            });

            DungeonTips = DXManager.InitObject<DXImageControl>();
            DungeonTips.Parent = dxImageControl21;
            DungeonTips.LibraryFile = LibraryFile.GameInter;
            DungeonTips.Index = 8119;
            DungeonTips.Location = new Vector2Int(48, 0);
            DungeonTips.gameObject.name = "DungeonTips";
            DungeonTips.Visible = false;

            DXImageControl dxImageControl22;
            dxImageControl22 = DXManager.InitObject<DXImageControl>();
            dxImageControl22.Parent = ActivityView;
            dxImageControl22.transform.SetParent(ActivityView.m_tran);
            dxImageControl22.LibraryFile = LibraryFile.ProgUse;
            dxImageControl22.Index = 166;
            dxImageControl22.Location = new Vector2Int(dxImageControl21.Location.x + 148, dxImageControl21.Location.y);
            dxImageControl22.Visible = false;

            DailyAttendance = DXManager.InitObject<DXImageControl>();
            DailyAttendance.Parent = dxImageControl22;
            DailyAttendance.LibraryFile = LibraryFile.ProgUse;
            DailyAttendance.Index = 199;
            DailyAttendance.Location = Vector2Int.zero;
            DailyAttendance.gameObject.name = "DailyAttendance";
            DailyAttendance.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                GameScene.Game.DailyAttendanceBox.Visible = !GameScene.Game.DailyAttendanceBox.Visible;
                if (GameScene.Game.DailyAttendanceBox.Visible)
                {
                    // Requests sign-in data with GetDailySignin on open, then clears its own tip
                    // before ChangeTip recomputes the badge.
                    CEnvir.Enqueue(new Library.Network.ClientPackets.GetDailySignin());
                    DXWindow.HideWindow = GameScene.Game.DailyAttendanceBox;
                    dxDailyAttendanceTips.Visible = false;
                    ChangeTip();
                }

            });

            dxDailyAttendanceTips = DXManager.InitObject<DXImageControl>();
            dxDailyAttendanceTips.Parent = dxImageControl22;
            dxDailyAttendanceTips.LibraryFile = LibraryFile.GameInter;
            dxDailyAttendanceTips.Index = 8119;
            dxDailyAttendanceTips.Location = new Vector2Int(48, 0);
            dxDailyAttendanceTips.gameObject.name = "dxDailyAttendanceTips";

            dxDailyAttendanceTips.Visible = false;




            DXImageControl dxImageControl23;
            dxImageControl23 = DXManager.InitObject<DXImageControl>();
            dxImageControl23.Parent = ActivityView;
            dxImageControl23.transform.SetParent(ActivityView.m_tran);
            dxImageControl23.LibraryFile = LibraryFile.ProgUse;
            dxImageControl23.Index = 166;
            dxImageControl23.Location = new Vector2Int(dxImageControlVIew.Location.x, dxImageControlVIew.Location.y + 104);
            dxImageControl23.Visible = false;
            WelfareImage = DXManager.InitObject<DXImageControl>();
            WelfareImage.Parent = dxImageControl23;
            WelfareImage.LibraryFile = LibraryFile.ProgUse;
            WelfareImage.Index = 197;
            WelfareImage.Location = Vector2Int.zero;
            WelfareImage.gameObject.name = "WelfareImage";
            WelfareImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // IsOnline is set before the toggle, so the shared OnlineRewardsBox knows which
                // button acted. Clicking the other button while the box is open closes it, with
                // IsOnline already changed.
                GameScene.Game.OnlineRewardsBox.IsOnline = false;
                GameScene.Game.OnlineRewardsBox.Visible = !GameScene.Game.OnlineRewardsBox.Visible;
                if (GameScene.Game.OnlineRewardsBox.Visible)
                {
                    // On open it fetches the daily gift bag id, hides the box's DailyRechargeTips,
                    // and refreshes the box's own tips. It then refreshes this strip's badge
                    // through GameScene.Game.TopButtonArrayBox.
                    CEnvir.Enqueue(new GetEveryDayGiftBagId());
                    DXWindow.HideWindow = GameScene.Game.OnlineRewardsBox;
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.DailyRechargeTips.gameObject.SetActive(false);
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.ChangeTip();
                    GameScene.Game.TopButtonArrayBox.ChangeTip();

                }
            });

            WelfareTips = DXManager.InitObject<DXImageControl>();
            WelfareTips.Parent = dxImageControl23;
            WelfareTips.LibraryFile = LibraryFile.GameInter;
            WelfareTips.Index = 8119;
            WelfareTips.Location = new Vector2Int(48, 0);
            WelfareTips.gameObject.name = "WelfareTips";
            WelfareTips.Visible = false;


            DXImageControl dxImageControl24;
            dxImageControl24 = DXManager.InitObject<DXImageControl>();
            dxImageControl24.Parent = ActivityView;
            dxImageControl24.transform.SetParent(ActivityView.m_tran);
            dxImageControl24.LibraryFile = LibraryFile.ProgUse;
            dxImageControl24.Index = 166;
            dxImageControl24.Location = new Vector2Int(dxImageControl23.Location.x + 148, dxImageControl23.Location.y);
            dxImageControl24.Visible = false;
            OnlineRewardsImage = DXManager.InitObject<DXImageControl>();
            OnlineRewardsImage.Parent = dxImageControl24;
            OnlineRewardsImage.LibraryFile = LibraryFile.ProgUse;
            OnlineRewardsImage.Index = 191;
            OnlineRewardsImage.Location = Vector2Int.zero;
            OnlineRewardsImage.gameObject.name = "OnlineRewardsImage";
            OnlineRewardsImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Online-rewards counterpart of WelfareImage: it sets IsOnline to true, and on
                // open clears OnlineRedTips and the box's OnlineTips before both ChangeTip calls.
                GameScene.Game.OnlineRewardsBox.IsOnline = true;
                GameScene.Game.OnlineRewardsBox.Visible = !GameScene.Game.OnlineRewardsBox.Visible;
                if (GameScene.Game.OnlineRewardsBox.Visible)
                {
                    DXWindow.HideWindow = GameScene.Game.OnlineRewardsBox;
                    OnlineRedTips.Visible = false;
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.OnlineTips.gameObject.SetActive(false);
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.ChangeTip();
                    ChangeTip();
                }
            });

            OnlineRedTips = DXManager.InitObject<DXImageControl>();
            OnlineRedTips.Parent = dxImageControl24;
            OnlineRedTips.LibraryFile = LibraryFile.GameInter;
            OnlineRedTips.Index = 8119;
            OnlineRedTips.Location = new Vector2Int(48, 0);
            OnlineRedTips.gameObject.name = "OnlineRedTips";
            OnlineRedTips.Visible = false;


            DXImageControl dxImageControl25;
            dxImageControl25 = DXManager.InitObject<DXImageControl>();
            dxImageControl25.Parent = ActivityView;
            dxImageControl25.transform.SetParent(ActivityView.m_tran);
            dxImageControl25.LibraryFile = LibraryFile.ProgUse;
            dxImageControl25.Index = 166;
            dxImageControl25.Location = new Vector2Int(dxImageControl24.Location.x + 148, dxImageControl24.Location.y);
            dxImageControl25.Visible = false;
            DailyActivityImage = DXManager.InitObject<DXImageControl>();
            DailyActivityImage.Parent = dxImageControl25;
            DailyActivityImage.LibraryFile = LibraryFile.ProgUse;
            DailyActivityImage.Index = 200;
            DailyActivityImage.Location = new Vector2Int(0, 0);
            DailyActivityImage.gameObject.name = "DailyActivityImage";
            DailyActivityImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // Same open-then-clear-tip-then-ChangeTip sequence as the dungeon button, without
                // a packet.
                GameScene.Game.DailyActivityBox.Visible = !GameScene.Game.DailyActivityBox.Visible;
                if (GameScene.Game.DailyActivityBox.Visible)
                {
                    DXWindow.HideWindow = GameScene.Game.DailyActivityBox;
                    DailyActivityTips.Visible = false;
                    ChangeTip();
                }
            });

            DailyActivityTips = DXManager.InitObject<DXImageControl>();
            DailyActivityTips.Parent = dxImageControl25;
            DailyActivityTips.LibraryFile = LibraryFile.GameInter;
            DailyActivityTips.Index = 8119;
            DailyActivityTips.Location = new Vector2Int(48, 0);
            DailyActivityTips.gameObject.name = "DailyActivityTips";
            DailyActivityTips.Visible = false;
            #endregion

            #endregion

            #region 隐藏活动按钮
            // HideImage is placed just right of TopGrid: x = 325 + 100 = 425 and y = 0 + 10 = 10.
            // Its 20 by 200 size spans the column.
            HideImage = DXManager.InitObject<DXImageControl>();
            HideImage.Parent = this;
            HideImage.LibraryFile = LibraryFile.GameInter;
            HideImage.Index = 7830;
            HideImage.Size = new Vector2Int(20, 200);
            HideImage.Location = new Vector2Int((int)TopGrid.transform.localPosition.x + (int)TopGrid.GetComponent<RectTransform>().sizeDelta.x, (int)TopGrid.transform.localPosition.y + 10);
            HideImage.MouseClick += new EventHandler<PointerEventData>((o, e) =>
            {
                // TopGrid's activeSelf stands for all three grids, because the three are always
                // switched together here.
                if (TopGrid.activeSelf)
                {
                    TopGrid.SetActive(false);
                    MidGrid.SetActive(false);
                    BotGrid.SetActive(false);
                    // The index swap is the only visual cue of the collapsed state.
                    HideImage.Index = 7831;
                }
                else
                {
                    HideImage.Index = 7830;
                    TopGrid.SetActive(true);
                    MidGrid.SetActive(true);
                    BotGrid.SetActive(true);
                }

            });


            #endregion
            // Sent as the last step of Awake, once every button and tip has been created.
            CEnvir.Enqueue(new ActivityIcon { });


        }

        /// <summary>
        /// Unity calls Start after Awake and before the first Update, so every icon exists here.
        /// Some lines add an offset to the current localPosition (+=) while others overwrite it
        /// (=), so a second call would shift only the former.
        /// </summary>
        private void Start()
        {
            ClearDrawEdges();
            DrawTexture = false;
            PrepaidImage.transform.localPosition += new Vector3(0, 4);
            SendCityImage.transform.localPosition += new Vector3(0, 4);
            DailyActivityImage.transform.localPosition += new Vector3(0, 4);
            TreasureHuntImage.transform.localPosition += new Vector3(0, 4);
            RechargeImage.transform.localPosition = new Vector3(0, 4);

            // Awake sets Index to 177, so the -6 branch applies only if GenerousImage.Index is
            // changed to 202 before Start runs.
            if (GenerousImage.Index == 202)
            {
                GenerousImage.transform.localPosition = new Vector3(0, -6);
            }
            else
            {
                GenerousImage.transform.localPosition = new Vector3(0, 4);
            }

            WelfareImage.transform.localPosition = new Vector3(0, -4);
            DailyAttendance.transform.localPosition = new Vector3(-2, -3);
            RechargeRankingImage.transform.localPosition += new Vector3(-2, 4);
            DailyRankingImage.transform.localPosition += new Vector3(0, -6);

        }
        #region 提示管理
        /// <summary>
        /// Shows ActicityTips when any of the five panel tips is visible and hides it when none is.
        /// Every handler that clears one of those tips calls this afterwards so the badge stays in
        /// step.
        /// </summary>
        public void ChangeTip()
        {
            if (DungeonTips.Visible || DailyActivityTips.Visible || OnlineRedTips.Visible || WelfareTips.Visible || dxDailyAttendanceTips.Visible)
            {
                ActicityTips.Visible = true;
            }
            else if(!(DungeonTips.Visible || DailyActivityTips.Visible || OnlineRedTips.Visible || WelfareTips.Visible || dxDailyAttendanceTips.Visible))
            {
                ActicityTips.Visible = false;
            }

        }

        #endregion
        #region 查询当前时间与时间格的时间差

        /// <summary>
        /// Runs every frame. CEnvir.Now ticks are 100 ns, so Ticks / 10000 / 1000 gives whole
        /// seconds. The online-reward end time minus now is clamped to 0 and split into hours,
        /// minutes and seconds, and time holds the whole remaining minutes.
        /// </summary>
        private void Update()
        {
            long now = CEnvir.Now.Ticks / 10000 / 1000;
            long endtime = SingleInstance<OnlineRewardsManager>.instance.GameTime.Ticks / 10000 / 1000 - now;
            endtime = endtime > 0 ? endtime : 0;
            // Example: 5025 s left gives Hour 1, a remainder of 1425, Minute 23 and Second 45, so
            // time = 1 * 60 + 23 = 83.
            long Hour = endtime / 3600;
            endtime %= 3600;
            long Minute = endtime / 60;
            long Second = endtime % 60;
            long time = Hour * 60 + Minute;
            //红包
            long endtime1 = SingleInstance<RedEnvelopeWithdrawalManager>.instance.OutTime.Ticks / 10000 / 1000 - now;
            endtime1 = endtime1 > 0 ? endtime1 : 0;
            long Day1 = endtime1 / 86400;
            endtime1 %= 86400;
            long Hour1 = endtime1 / 3600;
            endtime1 %= 3600;
            long Minute1 = endtime1 / 60;
            long Second1 = endtime1 % 60;
            // When the red-envelope activity is off, the panel shows a not-yet-open notice and
            // hides its list; when on, it shows the coloured countdown. Either text is rewritten
            // every frame.
            if (!SingleInstance<RedEnvelopeWithdrawalManager>.instance.OnOff)
            {
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.countdown.text = "活动暂未开启，敬请期待！";
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.WeikaiqiTip.gameObject.SetActive(true);
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.MidScrollView.gameObject.SetActive(false);
            }
            else
            {
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.countdown.text = string.Format("倒计时：<color=Lime>{0}</color>天<color=Lime>{1}</color>小时<color=Lime>{2}</color>分钟<color=Lime>{3}</color>秒", Day1, Hour1, Minute1, Second1);
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.WeikaiqiTip.gameObject.SetActive(false);
                GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.MidScrollView.gameObject.SetActive(true);

            }
            // Walks the online reward nodes. Nodes with status 1 or 2 are only refreshed with
            // ChangeState, and status 1 also clears the online tips. Any other status is compared
            // against the countdown.
            for (int i = 0; i < GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes.Count; i++)
            {
                if (GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].status == 1)
                {
                    GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].ChangeState();
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.OnlineTips.gameObject.SetActive(false);
                    OnlineRedTips.Visible = false;
                    GameScene.Game.OnlineRewardsBox.WelfareActivities.ChangeTip();
                    ChangeTip();
                }
                else if (GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].status == 2)
                {
                    GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].ChangeState();
                }
                else
                {
                    // timeDiff is the remaining minutes minus the node's counttime; below zero the
                    // node is marked status 2. Example: time 83 and counttime 60 give 23, shown as
                    // 0:23:45 when Second is 45.
                    long timeDiff = time - (long)GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].OnlineRewardsData.counttime;
                    if (timeDiff < 0)
                    {
                        GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].status = 2;
                        GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].ChangeState();
                    }
                    else
                    {
                        long diffHour = timeDiff / 60;
                        long diffMinute = timeDiff % 60;
                        // When the difference is exactly 0 hours, 0 minutes and 0 seconds, the
                        // node becomes status 2, both red dots turn on and the loop stops, so
                        // later nodes are not updated this frame.
                        if (diffHour == 0 && diffMinute == 0 && Second == 0)
                        {
                            GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].status = 2;
                            GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].ChangeState();
                            OnlineRedTips.Visible = true;
                            GameScene.Game.OnlineRewardsBox.WelfareActivities.OnlineTips.gameObject.SetActive(true);
                            GameScene.Game.OnlineRewardsBox.WelfareActivities.ChangeTip();
                            ChangeTip();
                            break;
                        }
                        else
                        {
                            // Fields are not zero-padded, so 1 hour 5 minutes 7 seconds shows as
                            // 1:5:7.
                            GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[i].OnlineTimeEndText.text = string.Format("{0}:{1}:{2}", diffHour, diffMinute, Second);

                        }
                    }
                }

            }

        }


        #endregion

        /// <summary>
        /// base.Dispose runs first. Then, only when disposing, each kept control is disposed unless
        /// IsDisposed already says so, and its field is cleared. The grid prefabs and AutoAttack
        /// are Unity objects, so they go through GameObject.Destroy instead, and those fields are
        /// left set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (PrepaidImage != null)
                {
                    if(!PrepaidImage.IsDisposed)
                        PrepaidImage.Dispose();
                    PrepaidImage = null;
                }

                if (SendCityImage != null)
                {
                    if(!SendCityImage.IsDisposed)
                        SendCityImage.Dispose();
                    SendCityImage = null;
                }

                if (DailyActivityImage != null)
                {
                    if(!DailyActivityImage.IsDisposed)
                        DailyActivityImage.Dispose();
                    DailyActivityImage = null;
                }
                if (RechargeImage != null)
                {
                    if(!RechargeImage.IsDisposed)
                        RechargeImage.Dispose();
                    RechargeImage = null;
                }
                if (GenerousImage != null)
                {
                    if(!GenerousImage.IsDisposed)
                        GenerousImage.Dispose();
                    GenerousImage = null;
                }
                if (TreasureHuntImage != null)
                {
                    if(!TreasureHuntImage.IsDisposed)
                        TreasureHuntImage.Dispose();
                    TreasureHuntImage = null;
                }
                if (RechargeRankingImage != null)
                {
                    if(!RechargeRankingImage.IsDisposed)
                        RechargeRankingImage.Dispose();
                    RechargeRankingImage = null;
                }

                if (m_AutoAttack != null)
                {
                    GameObject.Destroy(m_AutoAttack);
                }

                if (OnlineRewardsImage != null)
                {
                    if(!OnlineRewardsImage.IsDisposed)
                        OnlineRewardsImage.Dispose();
                    OnlineRewardsImage = null;
                }


                if (dxRecharg != null)
                {
                    if(!dxRecharg.IsDisposed)
                        dxRecharg.Dispose();
                    dxRecharg = null;
                }
                if (dxGenerous != null)
                {
                    if(!dxGenerous.IsDisposed)
                        dxGenerous.Dispose();
                    dxGenerous = null;
                }



                if (OnlineRedTips != null)
                {
                    if(!OnlineRedTips.IsDisposed)
                        OnlineRedTips.Dispose();
                    OnlineRedTips = null;
                }


                if (RedEnvelopesTips != null)
                {
                    if(!RedEnvelopesTips.IsDisposed)
                        RedEnvelopesTips.Dispose();
                    RedEnvelopesTips = null;
                }


                if (DungeonImage != null)
                {
                    if(!DungeonImage.IsDisposed)
                        DungeonImage.Dispose();
                    DungeonImage = null;
                }

                if (WXExchangeImage != null)
                {
                    if(!WXExchangeImage.IsDisposed)
                        WXExchangeImage.Dispose();
                    WXExchangeImage = null;
                }
                if (WelfareImage != null)
                {
                    if(!WelfareImage.IsDisposed)
                        WelfareImage.Dispose();
                    WelfareImage = null;
                }
                if (RedEnvelopes != null)
                {
                    if(!RedEnvelopes.IsDisposed)
                        RedEnvelopes.Dispose();
                    RedEnvelopes = null;
                }
                if (DailyAttendance != null)
                {
                    if(!DailyAttendance.IsDisposed)
                        DailyAttendance.Dispose();
                    DailyAttendance = null;
                }

                if (dxwx != null)
                {
                    if(!dxwx.IsDisposed)
                        dxwx.Dispose();
                    dxwx = null;
                }

                // ActivityView hangs off the game scene rather than this window, yet it is
                // disposed here explicitly together with the strip's own controls.
                if (ActivityView != null)
                {
                    if(!ActivityView.IsDisposed)
                        ActivityView.Dispose();
                    ActivityView = null;
                }
                if (ActicityImage != null)
                {
                    if(!ActicityImage.IsDisposed)
                        ActicityImage.Dispose();
                    ActicityImage = null;
                }

                if (HideImage != null)
                {
                    if(!HideImage.IsDisposed)
                        HideImage.Dispose();
                    HideImage = null;
                }

                // GameObject.Destroy also removes a GameObject's children, so destroying a grid
                // takes with it the cell transforms that were parented into it.
                if (TopGrid != null)
                {
                    GameObject.Destroy(TopGrid);
                }
                if (MidGrid != null)
                {
                    GameObject.Destroy(MidGrid);
                }
                if (BotGrid != null)
                {
                    GameObject.Destroy(BotGrid);
                }




            }

        }
        #endregion
    }
}
