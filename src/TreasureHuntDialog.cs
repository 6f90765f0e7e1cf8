/*
 * Builds and drives a treasure-hunt window with two panels that share one spot: a hunt panel
 * (prize pool preview, hunt buttons, progress bar, scrolling record list) and a depot panel (item
 * grid with receive, delete and return buttons). Awake picks the hunt config for the player's
 * gender, lays out every control and wires click handlers that queue client packets through
 * CEnvir.Enqueue. The TreasureHunting flag, once set by a hunt button, makes every hunt button
 * show a wait message instead of sending another request. ReceiveChat, UpdateScrollBar and
 * UpdateItems work together to append, cap and position record lines. Dispose tears down the
 * controls and clears the depot cache.
 */
using Client.Controls;
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Scenes;
using C = Library.Network.ClientPackets;
using Client.Scenes.Views;
using Client.UserModels;
using Client.Utils;
using Font = Client.Controls.Font;

public class TreasureHuntDialog : DXWindow
{
    public DXControl HuntPanel;

    public DXControl DepotPanel;

    public DXControl PrizePoolPanel;

    public DXControl HuntRecordPanel;

    public DXItemCell[] ShowCells;

    public DXLabel TipsLabel;

    public DXButton OnceButton;

    public DXButton TenButton;

    public DXButton FiftyButton;

    public DXLabel OnceCostLabel;

    public DXLabel TenCostLabel;

    public DXLabel FiftyCostLabel;

    public DXLabel HuntRecordLabel;

    public DXControl HuntRecordControl;

    public DXVScrollBar HuntRecordScroll;

    public DXButton OpenDepot;

    public DXLabel TreasureHuntCouponLabel;

    public DXButton RetPage;

    /// <summary>
    /// Record lines shown in HuntRecordControl, oldest first; ReceiveChat keeps at most 50 entries,
    /// and UpdateItems and UpdateScrollBar lay out and measure them in this order.
    /// </summary>
    public List<DXLabel> History = new List<DXLabel>();
    // Cached Treasure Depot
    public ClientUserItem[] TreasureDepot = new ClientUserItem[154];

    public DXItemGrid DepotGrids;

    public DXButton AllReceive;

    public DXButton AllDelete;

    /// <summary>
    /// Config chosen in Awake whose Gender equals the player's gender; it supplies the nine preview
    /// item ids and the GoldCost string.
    /// </summary>
    public TreasureHuntInfo treasureHunts;

    /// <summary>
    /// Holds the background sprite of the progress bar; jinducontrol is its child and sits on top
    /// of it.
    /// </summary>
    public DXControl jindudicontrol;
    public Image jindudiImage;

    /// <summary>
    /// Holds the filled sprite whose fillAmount shows the progress; it starts at 0.01 and grows
    /// from the left edge.
    /// </summary>
    public DXControl jinducontrol;
    public Image jinduImage;

    public DXLabel jindulabel;

    public DXLabel jintuillustrateLabel;

    /// <summary>
    /// Set to true right after a hunt request is queued; while it is true, all three hunt buttons
    /// show a wait message and send nothing.
    /// </summary>
    public bool TreasureHunting;

    public override WindowType Type => WindowType.None;
    public override bool CustomSize => true;
    public override bool AutomaticVisiblity => true;

    /// <summary>
    /// Every visibility change, opening or closing, resets the window to the hunt view: hunt panel
    /// and coupon label shown, depot panel hidden. The null checks let this run when the fields are
    /// not yet set or have been cleared by Dispose.
    /// </summary>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        if (HuntPanel != null)
            HuntPanel.Visible = true;
        if (DepotPanel != null)
            DepotPanel.Visible = false;
        if (TreasureHuntCouponLabel != null)
            TreasureHuntCouponLabel.Visible = true;
    }

    #region "初始化界面"
    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "TreasureHuntDialog";
        TitleLabel.Text = "寻宝";
        Opacity = 0.7f;

        BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
        ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);

        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(704, 436);
        IsControl = false;
        // The loop has no break, so if several entries match the gender, the last one wins; if
        // none match, treasureHunts stays null.
        for (int i = 0; i < Globals.TreasureHuntList.Count; i++)
        {
            if (Globals.TreasureHuntList[i].Gender == (int)Helpers.instance.UserGender)
            {
                treasureHunts = Globals.TreasureHuntList[i];
            }
        }
        //寻宝界面
        HuntPanel = DXManager.InitObject<DXControl>();
        HuntPanel.Size = new Vector2Int(700, 400);
        HuntPanel.Location = new Vector2Int(2, 33);
        HuntPanel.Parent = this;
        //寻宝仓库
        DepotPanel = DXManager.InitObject<DXControl>();
        DepotPanel.Size = new Vector2Int(700, 400);
        DepotPanel.Location = new Vector2Int(2, 33);
        DepotPanel.Parent = this;
        DepotPanel.Visible = false;
        //奖池展示
        PrizePoolPanel = DXManager.InitObject<DXControl>();
        PrizePoolPanel.Parent = HuntPanel;
        PrizePoolPanel.Size = new Vector2Int(450, 400);
        PrizePoolPanel.Location = new Vector2Int(0, 0);
        PrizePoolPanel.Border = true;
        PrizePoolPanel.BorderColour = new Color(198 / 255f, 166 / 255f, 99 / 255f);
        PrizePoolPanel.IsControl = false;
        //开启记录
        HuntRecordPanel = DXManager.InitObject<DXControl>();
        HuntRecordPanel.Parent = HuntPanel;
        HuntRecordPanel.Size = new Vector2Int(250, 400);
        HuntRecordPanel.Location = new Vector2Int(450, 0);
        HuntRecordPanel.Border = true;
        HuntRecordPanel.BorderColour = new Color(198 / 255f, 166 / 255f, 99 / 255f);
        HuntRecordPanel.IsControl = false;

        // Help icon taken from the pool; after SetNativeSize its x becomes the panel width minus
        // the image's own width, so its right edge meets the panel's right edge. For example a
        // 32-wide image on the 450-wide panel lands at x 418.
        RawImage rawImage = PoolManager.Instance.Get(PoolManager.Instance.ImageObj).GetComponent<RawImage>();
        rawImage.gameObject.name = "bgImage";
        rawImage.transform.SetParent(PrizePoolPanel.transform);
        rawImage.texture = Resources.Load<Texture2D>("UI/question");
        rawImage.SetNativeSize();
        rawImage.transform.localPosition = new Vector3(PrizePoolPanel.Size.x - rawImage.GetComponent<RectTransform>().sizeDelta.x, 0, 0);
        rawImage.color = Color.white;

        // Click
        EventTriggerListener.Add(rawImage.transform).onPointerClick += delegate (PointerEventData o)
        {
            // Each click flips the tips box; the tips text is loaded only on the click that shows
            // it, not on the click that hides it.
            GameScene.Game.TipsBox.IsShow = !GameScene.Game.TipsBox.IsShow;
            if (GameScene.Game.TipsBox.IsShow)
            {
                GameScene.Game.TipsBox.Tips.ShowTips("http://update.example/upload/GameUpdate/ChuanQi3/Tips/TreasureHunts.txt");
            }
        };

        TipsLabel = DXManager.InitObject<DXLabel>();
        TipsLabel.Parent = PrizePoolPanel;
        TipsLabel.AutoSize = true;
        TipsLabel.Text = $"开启宝箱可获得 <color=#09e127>海量装备，海量稀有材料！</color>";
        TipsLabel.DrawFormat = TextAnchor.MiddleCenter;
        TipsLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(12f));
        TipsLabel.Location = new Vector2Int(50, 15);

        // Nine preview cells in a 3 by 3 layout: columns at x 119, 193 and 267 and rows at y 45,
        // 119 and 193, so neighbours are 74 apart (a 64-wide cell plus a 10-pixel gap).
        ShowCells = new DXItemCell[9];

        //Weapon
        ItemInfo itemInfo = Globals.GetItemInfo(treasureHunts.Weapon);
        var showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(119, 45);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        // Each preview cell gets its own one-slot ItemGrid and uses Slot 0, so the nine previews
        // don't share storage with each other or with the depot grid.
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        // Shows one unit of the configured item; the cell only previews the prize and has no click
        // handler.
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[0] = showCell;


        //Helmet
        itemInfo = Globals.GetItemInfo(treasureHunts.Helmet);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(193, 45);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[1] = showCell;

        //Necklace
        itemInfo = Globals.GetItemInfo(treasureHunts.Necklace);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(267, 45);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[2] = showCell;

        //RightBracelet
        itemInfo = Globals.GetItemInfo(treasureHunts.RightBracelet);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(119, 119);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[3] = showCell;

        //Armour
        itemInfo = Globals.GetItemInfo(treasureHunts.Armour);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(193, 119);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[4] = showCell;

        //LeftBracelet
        itemInfo = Globals.GetItemInfo(treasureHunts.LeftBracelet);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(267, 119);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[5] = showCell;

        //RightRing
        itemInfo = Globals.GetItemInfo(treasureHunts.RightRing);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(119, 193);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[6] = showCell;

        //Shoes
        itemInfo = Globals.GetItemInfo(treasureHunts.Shoes);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(193, 193);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[7] = showCell;

        //LeftRing
        itemInfo = Globals.GetItemInfo(treasureHunts.LeftRing);
        showCell = DXManager.InitObject<DXItemCell>();
        showCell.Parent = PrizePoolPanel;
        showCell.Location = new Vector2Int(267, 193);
        showCell.Size = new Vector2Int(64, 64);
        showCell.FixedBorder = true;
        showCell.Border = true;
        showCell.ItemGrid = new ClientUserItem[1];
        showCell.GridType = GridType.TreasureDepot;
        showCell.Slot = 0;
        showCell.Item = new ClientUserItem(itemInfo, 1);
        ShowCells[8] = showCell;

        //寻宝
        string[] goldCost = treasureHunts.GoldCost.Split(";", StringSplitOptions.None);
        if (goldCost.Length == 3)
        {
            //单抽
            OnceButton = DXManager.InitObject<DXButton>();
            OnceButton.Parent = PrizePoolPanel;
            OnceButton.LibraryFile = LibraryFile.ProgUse;
            OnceButton.Index = 8124;
            OnceButton.Label.Text = "寻宝1次";
            OnceButton.Location = new Vector2Int(69, 320);
            OnceButton.MouseClick += delegate
            {
                if (TreasureHunting)
                {
                    DXMessageBox.Show("正在寻宝中！请稍后.", "寻宝", DialogAction.None);
                    return;
                }

                // The gold sent is parsed from the config each click; int.Parse throws a
                // FormatException if that part is not a plain integer. The flag is set only after
                // the packet is queued.
                CEnvir.Enqueue(new OpenTreasure() { Count = 1, Gold = int.Parse(goldCost[0]) });
                TreasureHunting = true;

            };
            //十抽
            TenButton = DXManager.InitObject<DXButton>();
            TenButton.Parent = PrizePoolPanel;
            TenButton.LibraryFile = LibraryFile.ProgUse;
            TenButton.Index = 8124;
            TenButton.Label.Text = "寻宝10次";
            TenButton.Location = new Vector2Int(189, 320);
            TenButton.MouseClick += delegate
            {
                if (TreasureHunting)
                {
                    DXMessageBox.Show("正在寻宝中！请稍后.", "寻宝", DialogAction.None);
                    return;
                }
                // Same pattern as the single hunt, with Count 10 and the second cost part.
                CEnvir.Enqueue(new OpenTreasure() { Count = 10, Gold = int.Parse(goldCost[1]) });
                TreasureHunting = true;
            };
            //五十抽
            FiftyButton = DXManager.InitObject<DXButton>();
            FiftyButton.Parent = PrizePoolPanel;
            FiftyButton.LibraryFile = LibraryFile.ProgUse;
            FiftyButton.Index = 8124;
            FiftyButton.Label.Text = "寻宝50次";
            FiftyButton.Location = new Vector2Int(309, 320);
            FiftyButton.MouseClick += delegate
            {
                if (TreasureHunting)
                {
                    DXMessageBox.Show("正在寻宝中！请稍后.", "寻宝", DialogAction.None);
                    return;
                }
                // Same pattern again, with Count 50 and the third cost part.
                CEnvir.Enqueue(new OpenTreasure() { Count = 50, Gold = int.Parse(goldCost[2]) });
                TreasureHunting = true;
            };
            //单抽价格
            OnceCostLabel = DXManager.InitObject<DXLabel>();
            OnceCostLabel.Parent = PrizePoolPanel;
            // Shows the cost in units of ten thousand by integer division, so 500000 shows as 50
            // and 15000 is truncated to 1.
            OnceCostLabel.Text = string.Format($"{int.Parse(goldCost[0]) / 10000}万金币");
            OnceCostLabel.Size = new Vector2Int(72, 36);
            OnceCostLabel.Location = new Vector2Int(69, 350);
            OnceCostLabel.AutoSize = false;
            OnceCostLabel.DrawFormat = TextAnchor.MiddleCenter;
            //十抽
            TenCostLabel = DXManager.InitObject<DXLabel>();
            TenCostLabel.Parent = PrizePoolPanel;
            TenCostLabel.Text = string.Format($"{int.Parse(goldCost[1]) / 10000}万金币");
            TenCostLabel.Size = new Vector2Int(72, 36);
            TenCostLabel.Location = new Vector2Int(189, 350);
            TenCostLabel.AutoSize = false;
            TenCostLabel.DrawFormat = TextAnchor.MiddleCenter;
            //五十抽价格
            FiftyCostLabel = DXManager.InitObject<DXLabel>();
            FiftyCostLabel.Parent = PrizePoolPanel;
            FiftyCostLabel.Text = string.Format($"{int.Parse(goldCost[2]) / 10000}万金币");
            FiftyCostLabel.Size = new Vector2Int(72, 36);
            FiftyCostLabel.Location = new Vector2Int(309, 350);
            FiftyCostLabel.AutoSize = false;
            FiftyCostLabel.DrawFormat = TextAnchor.MiddleCenter;
        }
        //进度条
        jindudicontrol = DXManager.InitObject<DXControl>();
        jindudicontrol.Parent = PrizePoolPanel;
        jindudicontrol.Size = new Vector2Int(375, 24);
        jindudicontrol.Location = new Vector2Int(37, 265);
        jindudiImage = jindudicontrol.gameObject.AddComponent<Image>();
        Sprite sprite2 = Resources.Load<Sprite>("UI/XBScrollDT");
        jindudiImage.sprite = sprite2;
        jindudiImage.type = Image.Type.Simple;
        jindudiImage.GetComponent<RectTransform>().sizeDelta = jindudicontrol.Size;
        // Moved to the end of its sibling list so it draws above the preview cells and other
        // earlier children of the prize pool panel.
        jindudicontrol.transform.SetAsLastSibling();
        jindudicontrol.Visible = true;
        jindudicontrol.gameObject.name = "jindudicontrol";
        //进度条
        jinducontrol = DXManager.InitObject<DXControl>();
        jinducontrol.Parent = jindudicontrol;
        jinducontrol.Size = new Vector2Int(375, 24);
        jinduImage = jinducontrol.gameObject.AddComponent<Image>();
        Sprite sprite = Resources.Load<Sprite>("UI/XBScroll");
        jinduImage.sprite = sprite;
        // Filled type with horizontal method and origin 0 makes fillAmount reveal the bar from the
        // left edge; 0.01 shows a sliver, and 1 would show the full 375-pixel width.
        jinduImage.type = Image.Type.Filled;
        jinduImage.fillMethod = Image.FillMethod.Horizontal;
        jinduImage.fillOrigin = 0;
        jinduImage.fillAmount = 0.01f;
        jinduImage.GetComponent<RectTransform>().sizeDelta = jinducontrol.Size;
        jinducontrol.transform.SetAsLastSibling();
        jinducontrol.Visible = true;
        jinducontrol.gameObject.name = "jinducontrol";
        //进度比例描述
        jindulabel = DXManager.InitObject<DXLabel>();
        jindulabel.Parent = jinducontrol;
        jindulabel.Text = $"1/6000";
        jindulabel.Font = new Font(CEnvir.font, CEnvir.FontSize(12f));
        jindulabel.ForeColour = Color.white;
        // Centred inside the 375 by 24 bar from the label's own size, then moved 4 pixels further
        // down; the text set here is a fixed starting value.
        jindulabel.Location = new Vector2Int((jinducontrol.Size.x - jindulabel.Size.x) / 2, (jinducontrol.Size.y - jindulabel.Size.y) / 2 + 4);
        //进度条描述
        jintuillustrateLabel = DXManager.InitObject<DXLabel>();
        jintuillustrateLabel.Parent = PrizePoolPanel;
        jintuillustrateLabel.Text = $"寻宝进度条满可获得热血套装之一";
        jintuillustrateLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(12f));
        jintuillustrateLabel.ForeColour = Color.white;
        // Horizontally centred on the prize pool panel; vertically centred and then shifted 105
        // pixels down, which puts it under the progress bar at y 265.
        jintuillustrateLabel.Location = new Vector2Int((PrizePoolPanel.Size.x - jintuillustrateLabel.Size.x) / 2, (PrizePoolPanel.Size.y - jintuillustrateLabel.Size.y) / 2 + 105);
        //寻宝券
        TreasureHuntCouponLabel = DXManager.InitObject<DXLabel>();
        TreasureHuntCouponLabel.Parent = PrizePoolPanel;
        TreasureHuntCouponLabel.Text = $"拥有的寻宝券0张";
        TreasureHuntCouponLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(10f));
        TreasureHuntCouponLabel.ForeColour = Color.white;
        // Anchored to the panel's bottom-right corner using its own size, so it keeps that corner
        // if the text width changes at creation.
        TreasureHuntCouponLabel.Location = new Vector2Int(PrizePoolPanel.Size.x - TreasureHuntCouponLabel.Size.x, PrizePoolPanel.Size.y - TreasureHuntCouponLabel.Size.y);
        //开启记录
        HuntRecordLabel = DXManager.InitObject<DXLabel>();
        HuntRecordLabel.Parent = HuntRecordPanel;
        HuntRecordLabel.Text = "我的宝藏记录";
        HuntRecordLabel.AutoSize = true;
        HuntRecordLabel.Location = new Vector2Int(65, 10);
        HuntRecordLabel.Font = new Font(CEnvir.font, CEnvir.FontSize(14f));

        HuntRecordControl = DXManager.InitObject<DXControl>();
        HuntRecordControl.Parent = HuntRecordPanel;
        HuntRecordControl.Size = new Vector2Int(226, 280);
        HuntRecordControl.Location = new Vector2Int(5, 45);
        HuntRecordControl.Border = true;
        HuntRecordControl.BorderColour = new Color(198 / 255f, 166 / 255f, 99 / 255f);
        // RectMask2D clips record labels scrolled outside the 226 by 280 area, because UpdateItems
        // can move them above or below it.
        HuntRecordControl.gameObject.AddComponent<RectMask2D>();

        HuntRecordScroll = DXManager.InitObject<DXVScrollBar>();
        HuntRecordScroll.Parent = HuntRecordPanel;
        HuntRecordScroll.Size = new Vector2Int(14, HuntRecordControl.Size.y);
        // VisibleSize equals the viewport height (280), so the largest useful Value is MaxValue
        // minus 280.
        HuntRecordScroll.VisibleSize = HuntRecordControl.Size.y;
        HuntRecordScroll.Location = new Vector2Int(HuntRecordControl.Size.x + 5, 45);

        // Every scroll value change repositions all record labels from the new offset.
        HuntRecordScroll.ValueChanged += delegate
        {
            UpdateItems();
        };

        //打开寻宝仓库
        OpenDepot = DXManager.InitObject<DXButton>();
        OpenDepot.Parent = HuntRecordPanel;
        OpenDepot.LibraryFile = LibraryFile.ProgUse;
        OpenDepot.Index = 8124;
        OpenDepot.Label.Text = "寻宝仓库";
        OpenDepot.Location = new Vector2Int(88, 345);
        // Switches to the depot view; the coupon label belongs to the hunt view, so it is hidden
        // here and shown again by RetPage.
        OpenDepot.MouseClick += delegate
        {
            HuntPanel.Visible = false;
            TreasureHuntCouponLabel.Visible = false;
            DepotPanel.Visible = true;
        };


        DepotGrids = DXManager.InitObject<DXItemGrid>();
        DepotGrids.Parent = DepotPanel;
        // 14 columns by 11 rows gives 154 cells, the same as TreasureDepot's length.
        DepotGrids.GridSize = new Vector2Int(14, 11);
        DepotGrids.ItemGrid = TreasureDepot;
        DepotGrids.GridType = GridType.TreasureDepot;
        DepotGrids.Location = new Vector2Int(6, 6);
        DepotGrids.enabled = false;
        // ReadOnly grid; the only action on a cell is the click handler below, which asks the
        // server for that one slot's item.
        DepotGrids.ReadOnly = true;

        foreach (DXItemCell item in DepotGrids.Grid)
        {
            item.MouseClick += delegate
            {
                // Empty slots, or slots whose item has no Info, send nothing.
                if (item.Item != null && item.Item.Info != null)
                {
                    CEnvir.Enqueue(new TreasureReceiveItems { OneClickReceive = false, FromSlot = item.Slot });
                }
            };
        }

        //一键领取
        AllReceive = DXManager.InitObject<DXButton>();
        AllReceive.Parent = DepotPanel;
        AllReceive.LibraryFile = LibraryFile.ProgUse;
        AllReceive.Index = 8124;
        AllReceive.Label.Text = "一键领取";
        AllReceive.Location = new Vector2Int(DepotPanel.Size.x - 135, DepotPanel.Size.y - 120);
        AllReceive.MouseClick += delegate
        {
            // Nothing is sent when the box opens; only a click on Yes queues the receive-all
            // request, and No just closes the box.
            var dxMessageBox = DXManager.InitObject<DXMessageBox>();
            dxMessageBox.message = "您确定要一键领取所有寻宝物品吗？";
            dxMessageBox.caption = "一键领取";
            dxMessageBox.buttons = DXMessageBoxButtons.YesNo;
            var mb = dxMessageBox as DXMessageBox;
            mb.YesButton.MouseClick += delegate
            {
                // OneClickReceive true with no FromSlot set asks for every depot item at once,
                // unlike the single-cell click, which sends its slot.
                CEnvir.Enqueue(new TreasureReceiveItems { OneClickReceive = true });
            };
        };
        //一键删除
        AllDelete = DXManager.InitObject<DXButton>();
        AllDelete.Parent = DepotPanel;
        AllDelete.LibraryFile = LibraryFile.ProgUse;
        AllDelete.Index = 8124;
        AllDelete.Label.Text = "一键删除";
        AllDelete.Location = new Vector2Int(DepotPanel.Size.x - 135, DepotPanel.Size.y - 60);
        AllDelete.MouseClick += delegate
        {
            // Same confirmation flow as receive-all; only Yes queues the delete-all packet.
            var dxMessageBox = DXManager.InitObject<DXMessageBox>();
            dxMessageBox.message = "您确定要一键删除所有寻宝物品吗？";
            dxMessageBox.caption = "一键删除";
            dxMessageBox.buttons = DXMessageBoxButtons.YesNo;
            var mb = dxMessageBox as DXMessageBox;
            mb.YesButton.MouseClick += delegate
            {
                CEnvir.Enqueue(new AllDelTreasureItems { });
            };
        };
        //返回寻宝界面
        RetPage = DXManager.InitObject<DXButton>();
        RetPage.Parent = DepotPanel;
        RetPage.LibraryFile = LibraryFile.ProgUse;
        RetPage.Index = 8124;
        RetPage.Label.Text = "返回寻宝";
        // The three depot buttons share the same x and sit 60 pixels apart vertically: return at
        // height minus 180, receive at minus 120, delete at minus 60.
        RetPage.Location = new Vector2Int(DepotPanel.Size.x - 135, DepotPanel.Size.y - 180);
        RetPage.MouseClick += delegate
        {
            DepotPanel.Visible = false;
            HuntPanel.Visible = true;
            TreasureHuntCouponLabel.Visible = true;

        };
        // Turns off the DXControl component on the prize pool panel's game object at the end of
        // Awake.
        PrizePoolPanel.gameObject.GetComponent<DXControl>().enabled = false;
    }
    #endregion
    /// <summary>
    /// A press anywhere on the window moves it to the end of its sibling list, which Unity draws
    /// last, so it comes in front of the other windows.
    /// </summary>
    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Stacks record labels top to bottom, starting at the negative scroll value. For example, with
    /// Value 40 and heights 20 and 30, the first label goes to y -40 (hidden above the mask) and
    /// the second to y -20.
    /// </summary>
    public void UpdateItems()
    {

        int y = -HuntRecordScroll.Value;

        for (int i = 0; i < History.Count; i++)
        {
            History[i].Location = new Vector2Int(0, y);

            y += History[i].Size.y;
        }

    }

    /// <summary>
    /// MaxValue is the total height of all record labels, for example 20 + 30 = 50. It must be
    /// recomputed after History changes, before the scroll value is read or set.
    /// </summary>
    public void UpdateScrollBar()
    {

        int y = 0;

        for (int i = 0; i < History.Count; i++)
        {
            y += History[i].Size.y;
        }

        HuntRecordScroll.MaxValue = y;

    }

    /// <summary>
    /// Appends one record line, drops the oldest beyond 50, then either follows the bottom or keeps
    /// the current view. The follow decision is made before UpdateScrollBar changes MaxValue, so it
    /// reflects the view the player had before this line arrived.
    /// </summary>
    public void ReceiveChat(string message)
    {

        // Spaces become non-breaking spaces so Unity text wrapping does not split the line at a
        // space.
        message = message.Replace(" ", "\u00A0");

        DXLabel label = DXManager.InitObject<DXLabel>();
        label.Parent = HuntRecordControl;
        label.Text = message;
        label.AutoSize = false;
        label.AutoSizeHeight = true;
        label.Outline = false;

        label.MouseWheel += HuntRecordScroll.DoMouseWheel;
        label.MouseDrag += HuntRecordScroll.DoMouseDrag;
        label.Font = new Font(CEnvir.font, CEnvir.FontSize(12f));
        // Width is fixed at the viewport's 226 and height is measured for that width, so wrapped
        // lines get a matching taller label and UpdateItems stacks them without overlap.
        label.Size = new Vector2Int(226, DXLabel.GetHeight(label, 226).y);

        label.BackColour = Color.white;
        History.Add(label);

        // Trims from the front so History stays oldest-first. Each removed label is disposed as
        // well as dropped from the list, so its object doesn't stay under HuntRecordControl.
        while (History.Count > 50)
        {
            DXLabel tempLabel = History[0];

            History.Remove(tempLabel);

            tempLabel.Dispose();
        }

        // True when the view is at or past the bottom. For example, with VisibleSize 280, MaxValue
        // 500 and Value 220: 220 >= 220, so the view follows the new line.
        bool scrolldown = HuntRecordScroll.Value >= HuntRecordScroll.MaxValue - HuntRecordScroll.VisibleSize;

        UpdateScrollBar();

        if (scrolldown)
        {
            // Continuing that example with a new 20-high label: MaxValue becomes 520 and Value is
            // set to 500, the new total minus the new label's height. This branch leaves
            // repositioning to the ValueChanged handler set in Awake if setting Value raises it.
            HuntRecordScroll.Value = HuntRecordScroll.MaxValue - label.Size.y;
        }
        else
        {
            // The view is not at the bottom, so the scroll value stays as it is; labels are
            // repositioned directly because History may have changed.
            UpdateItems();
        }
    }

    #region "释放控件资源"
    /// <summary>
    /// The base cleanup runs first. Then, only when disposing is true, each control field that is
    /// still live is disposed and every field is set to null, so later null checks such as those in
    /// OnVisibleChanged skip them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (HuntPanel != null)
            {
                if (!HuntPanel.IsDisposed)
                {
                    HuntPanel.Dispose();
                }

                HuntPanel = null;
            }
            if (DepotPanel != null)
            {
                if (!DepotPanel.IsDisposed)
                {
                    DepotPanel.Dispose();
                }

                DepotPanel = null;
            }
            if (PrizePoolPanel != null)
            {
                if (!PrizePoolPanel.IsDisposed)
                {
                    PrizePoolPanel.Dispose();
                }

                PrizePoolPanel = null;
            }
            if (HuntRecordPanel != null)
            {
                if (!HuntRecordPanel.IsDisposed)
                {
                    HuntRecordPanel.Dispose();
                }

                HuntRecordPanel = null;
            }
            if (ShowCells != null)
            {
                for (int i = 0; i < ShowCells.Length; i++)
                {
                    if (ShowCells[i] != null)
                    {
                        if (!ShowCells[i].IsDisposed)
                        {
                            ShowCells[i].Dispose();
                        }

                        ShowCells[i] = null;
                    }
                }
                ShowCells = null;
            }
            if (TipsLabel != null)
            {
                if (!TipsLabel.IsDisposed)
                {
                    TipsLabel.Dispose();
                }

                TipsLabel = null;
            }
            if (OnceButton != null)
            {
                if (!OnceButton.IsDisposed)
                {
                    OnceButton.Dispose();
                }

                OnceButton = null;
            }
            if (TenButton != null)
            {
                if (!TenButton.IsDisposed)
                {
                    TenButton.Dispose();
                }

                TenButton = null;
            }
            if (FiftyButton != null)
            {
                if (!FiftyButton.IsDisposed)
                {
                    FiftyButton.Dispose();
                }

                FiftyButton = null;
            }
            if (OnceCostLabel != null)
            {
                if (!OnceCostLabel.IsDisposed)
                {
                    OnceCostLabel.Dispose();
                }

                OnceCostLabel = null;
            }
            if (TenCostLabel != null)
            {
                if (!TenCostLabel.IsDisposed)
                {
                    TenCostLabel.Dispose();
                }

                TenCostLabel = null;
            }
            if (FiftyCostLabel != null)
            {
                if (!FiftyCostLabel.IsDisposed)
                {
                    FiftyCostLabel.Dispose();
                }

                FiftyCostLabel = null;
            }
            if (HuntRecordLabel != null)
            {
                if (!HuntRecordLabel.IsDisposed)
                {
                    HuntRecordLabel.Dispose();
                }

                HuntRecordLabel = null;
            }
            if (HuntRecordControl != null)
            {
                if (!HuntRecordControl.IsDisposed)
                {
                    HuntRecordControl.Dispose();
                }

                HuntRecordControl = null;
            }
            if (HuntRecordScroll != null)
            {
                if (!HuntRecordScroll.IsDisposed)
                {
                    HuntRecordScroll.Dispose();
                }

                HuntRecordScroll = null;
            }
            if (OpenDepot != null)
            {
                if (!OpenDepot.IsDisposed)
                {
                    OpenDepot.Dispose();
                }

                OpenDepot = null;
            }
            // Each record label is disposed before the list is cleared and dropped, matching how
            // ReceiveChat disposes labels it trims.
            if (History != null)
            {
                for (int i = 0; i < History.Count; i++)
                {
                    if (History[i] != null)
                    {
                        if (!History[i].IsDisposed)
                        {
                            History[i].Dispose();
                        }

                        History[i] = null;
                    }
                }
                History.Clear();
                History = null;
            }
            if (DepotGrids != null)
            {
                if (!DepotGrids.IsDisposed)
                {
                    DepotGrids.Dispose();
                }

                DepotGrids = null;
            }
            if (AllReceive != null)
            {
                if (!AllReceive.IsDisposed)
                {
                    AllReceive.Dispose();
                }

                AllReceive = null;
            }
            // The config object is only dereferenced, not disposed, because it comes from
            // Globals.TreasureHuntList.
            if (treasureHunts != null)
            {
                treasureHunts = null;
            }
            if (TreasureHuntCouponLabel != null)
            {
                if (!TreasureHuntCouponLabel.IsDisposed)
                {
                    TreasureHuntCouponLabel.Dispose();
                }

                TreasureHuntCouponLabel = null;
            }
            // Depot entries are only dereferenced, not disposed; the slots are nulled one by one
            // and then the whole array is cleared before the field itself is set to null.
            if (TreasureDepot != null)
            {
                for (int i = 0; i < TreasureDepot.Length; i++)
                {
                    if (TreasureDepot[i] != null)
                    {
                        TreasureDepot[i] = null;
                    }
                }
                Array.Clear(TreasureDepot, 0, TreasureDepot.Length);
                TreasureDepot = null;
            }
            if (RetPage != null)
            {
                if (!RetPage.IsDisposed)
                {
                    RetPage.Dispose();
                }

                RetPage = null;
            }
            if (jinducontrol != null)
            {
                if (!jinducontrol.IsDisposed)
                {
                    jinducontrol.Dispose();
                }

                jinducontrol = null;
            }
            if (jindudicontrol != null)
            {
                if (!jindudicontrol.IsDisposed)
                {
                    jindudicontrol.Dispose();
                }

                jindudicontrol = null;
            }
            if (jindulabel != null)
            {
                if (!jindulabel.IsDisposed)
                {
                    jindulabel.Dispose();
                }

                jindulabel = null;
            }
        }
    }
    #endregion
}
