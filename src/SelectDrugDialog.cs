/*
 * Shows a scrollable list of inventory items for one quick-use slot and lets the player pick one.
 * Each Create method rebuilds the list. It disposes the previous rows, scans the inventory grid
 * with its own filter, and makes one SelectDrugRow per match, tagged with a Distinguish code. It
 * then resets the scroll bar and calls UpdateLocation to lay the rows out. Mouse wheel and drag on
 * a row feed the scroll bar, and its ValueChanged event reruns UpdateLocation. Clicking a row
 * assigns SelectDrugRow, which deselects the previous row and selects the new one; the row's own
 * selection handler then writes the choice into the config.
 */
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Client.UserModels;
using Library;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectDrugDialog : DXWindow
{
    //药品滚动条
    public DXVScrollBar SelectDrugScrollBar;

    //储存栏目
    public List<SelectDrugRow> Cells;

    //储存药剂数据
    public List<ClientUserItem> infos = new List<ClientUserItem>();

    //客户端面板。
    public DXControl ClientPanel;

    //蒙版
    public Transform Mask;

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
        get { return false; }
    }

    /// <summary>
    /// Holds the one row currently chosen; the setter returns early when the same row is assigned
    /// again, so selection handlers do not rerun.
    /// </summary>
    private SelectDrugRow _SelectDrugRow;
    public SelectDrugRow SelectDrugRow
    {
        get { return _SelectDrugRow; }
        set
        {
            if (_SelectDrugRow == value) return;

            SelectDrugRow oldValue = _SelectDrugRow;
            _SelectDrugRow = value;

            OnSelectDrugRowChanged(oldValue, value);
        }
    }
    public event EventHandler<EventArgs> SelectDrugRowChanged;
    /// <summary>
    /// Clears Selected on the old row and sets its CanvasRenderer alpha to 0, then sets Selected
    /// and alpha 1 on the new row, so through this setter at most one row shows as selected. Either
    /// side may be null, as on the first pick, when there is no old row.
    /// </summary>
    public void OnSelectDrugRowChanged(SelectDrugRow oValue, SelectDrugRow nValue)
    {
        if (oValue != null)
        {
            oValue.Selected = false;

            if (oValue.GetComponent<CanvasRenderer>() != null)
            {
                oValue.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
            }
        }

        if (nValue != null)
        {
            nValue.Selected = true;
            if (nValue.GetComponent<CanvasRenderer>() != null)
            {
                nValue.GetComponent<CanvasRenderer>().SetAlpha(1.0f);
            }
        }
        //为true，执行下面函数
        if (SelectDrugRowChanged != null)
            SelectDrugRowChanged.Invoke(this, EventArgs.Empty);
    }
    protected override void Awake()
    {
        base.Awake();

        SetClientSize(new Vector2Int(200, 300));
        IsMoving = false;
        TitleLabel.Text = "药品选择";

        name = "SelectDrugDialog";
        Movable = false;

        //滚动条
        SelectDrugScrollBar = DXManager.InitObject<DXVScrollBar>();
        SelectDrugScrollBar.Size = new Vector2Int(14, 300);
        SelectDrugScrollBar.Location = new Vector2Int(194, 40);
        SelectDrugScrollBar.Parent = this;
        // Every change of the scroll value relays out all rows, so scrolling needs no other
        // refresh call.
        SelectDrugScrollBar.ValueChanged += (o, e) => UpdateLocation();

        //客户端控制
        ClientPanel = DXManager.InitObject<DXControl>();
        ClientPanel.Parent = this;
        ClientPanel.Size = new Vector2Int(173, 300);
        ClientPanel.Location = new Vector2Int(-6, 0);
        ClientPanel.PassThrough = true;
        // RectMask2D clips whatever part of a row UpdateLocation moves outside the panel's 173x300
        // area; rows are only repositioned, never removed while scrolling.
        ClientPanel.gameObject.AddComponent<RectMask2D>();



        Cells = new List<SelectDrugRow>();

        // The mask object comes from the shared pool and is made the first sibling so it is drawn
        // behind the other children. The Create methods later size it to the panel and move the
        // panel under it.
        Mask = PoolManager.Instance.Get(PoolManager.Instance.MaskObj).transform;
        Mask.transform.SetParent(transform);
        Mask.transform.localPosition = Vector3.zero;
        Mask.transform.SetAsFirstSibling();
    }


    /// <summary>
    /// 更新每个 cell（药品图片+文本区）在 ClientPanel 中的位置和显示状态
    /// </summary>
    private void UpdateLocation()
    {
        //取滚动条的值
        int offSet = -SelectDrugScrollBar.Value;

        //其中cell是药品图片+文本区。每个 cell 都在 ClientPanel 中，且containers 下增加了一个RectMask2D组件能控制显示范围。
        foreach (SelectDrugRow cell in Cells)
        {
            //控制它的位置偏移量
            cell.Location = new Vector2Int(10, offSet);
            // A row's icon stays visible only while its top y lies between -36 (exclusive) and 274
            // (inclusive) and below the panel height. With 40-high rows 10 apart and scroll value
            // 60, the first row lands at y -60 and is hidden, and the second at -10 is shown. Only
            // the icon cell is toggled; the labels rely on the panel's clipping.
            if (cell.Location.y < ClientPanel.Size.y && cell.Location.y <= 274)
            {
                if (cell.Location.y <= -36)
                {
                    cell.ItemCell.Visible = false;
                }
                else
                {
                    cell.ItemCell.Visible = true;
                }
            }
            else
            {
                cell.ItemCell.Visible = false;
            }
            // Rows advance by their height plus a 10-pixel gap, 50 for the 40-high SelectDrugRow,
            // so row n sits at 50n minus the scroll value.
            offSet += cell.Size.y + 10;
        }
    }




    //血量药剂类型
    public void CreateBloodDrug()
    {
        // Rebuilds from scratch: old rows are disposed and forgotten before the inventory is
        // rescanned, so repeated calls do not stack rows.
        infos.Clear();

        foreach (SelectDrugRow cell in Cells)
            cell.Dispose();

        Cells.Clear();

        foreach (DXItemCell cell in GameScene.Game.InventoryBox.Grid.Grid)
        {
            if (cell.Item == null) continue;

            // Only ItemType.物品 items whose stats contain an HP key qualify, whatever its value.
            // Each matching inventory slot gets its own row, so two stacks of the same item appear
            // twice.
            if (cell.Item.Info.Stats.Values.ContainsKey(Stat.HP) && cell.Item.Info.ItemType == ItemType.物品)
            {
                infos.Add(cell.Item);
            }
        }

        if (infos.Count > 0)
        {
            foreach (ClientUserItem clientUserItem in infos)
            {
                SelectDrugRow cell = DXManager.InitObject<SelectDrugRow>();
                cell.Parent = ClientPanel;
                // Distinguish must be set before ItemInfo, because the ItemInfo setter reads it to
                // pick the details text; 1 marks HP rows.
                cell.Distinguish = 1;
                cell.ItemInfo = clientUserItem;
                cell.MouseWheel += SelectDrugScrollBar.DoMouseWheel;
                cell.MouseDrag += SelectDrugScrollBar.DoMouseDrag;
                // The lambda captures this iteration's cell, so each row selects itself when
                // clicked.
                cell.MouseClick += (object o, PointerEventData e) => SelectDrugRow = cell;

                Cells.Add(cell);
            }
        }



        SelectDrugScrollBar.Value = 0;
        // The scroll range counts 51 per row; for example, 8 rows give a MaxValue of 408 against
        // the 300-pixel visible size.
        SelectDrugScrollBar.MaxValue = Cells.Count * 51;
        SelectDrugScrollBar.VisibleSize = ClientPanel.Size.y;

        Mask.transform.localPosition = new Vector3(16, -40);
        RectTransform rect = Mask.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(ClientPanel.Size.x, ClientPanel.Size.y);
        // The panel, with its child rows, is moved under the freshly sized mask and offset by -6
        // to match its original placement.
        ClientPanel.transform.SetParent(Mask);
        ClientPanel.transform.localPosition = new Vector3(-6, 0, 0);
        // Lays out the new rows at scroll value 0, so the list starts at the top.
        UpdateLocation();
    }

    //蓝量药剂类型
    public void CreateBlueMedicine()
    {
        // Same rebuild as CreateBloodDrug, except that it filters on the MP stat and tags rows
        // with Distinguish 2.
        infos.Clear();

        foreach (SelectDrugRow cell in Cells)
            cell.Dispose();

        Cells.Clear();

        foreach (DXItemCell cell in GameScene.Game.InventoryBox.Grid.Grid)
        {
            if (cell.Item == null) continue;

            if (cell.Item.Info.Stats.Values.ContainsKey(Stat.MP) && cell.Item.Info.ItemType == ItemType.物品)
            {
                infos.Add(cell.Item);
            }
        }

        if (infos.Count > 0)
        {
            foreach (ClientUserItem clientUserItem in infos)
            {
                SelectDrugRow cell = DXManager.InitObject<SelectDrugRow>();
                cell.Parent = ClientPanel;
                cell.Distinguish = 2;
                cell.ItemInfo = clientUserItem;
                cell.MouseWheel += SelectDrugScrollBar.DoMouseWheel;
                cell.MouseDrag += SelectDrugScrollBar.DoMouseDrag;
                cell.MouseClick += (object o, PointerEventData e) => SelectDrugRow = cell;

                Cells.Add(cell);
            }
        }

        SelectDrugScrollBar.Value = 0;
        SelectDrugScrollBar.MaxValue = Cells.Count * 51;
        SelectDrugScrollBar.VisibleSize = ClientPanel.Size.y;

        Mask.transform.localPosition = new Vector3(16, -40);
        RectTransform rect = Mask.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(ClientPanel.Size.x, ClientPanel.Size.y);
        ClientPanel.transform.SetParent(Mask);
        ClientPanel.transform.localPosition = new Vector3(-6, 0, 0);
        UpdateLocation();
    }

    //city reel
    public void CreateCityReel()
    {
        infos.Clear();

        foreach (SelectDrugRow cell in Cells)
            cell.Dispose();

        Cells.Clear();

        foreach (DXItemCell cell in GameScene.Game.InventoryBox.Grid.Grid)
        {
            if (cell.Item == null) continue;

            // Matches by exact item name against four fixed names instead of by stat; since a name
            // equals at most one entry, each slot is added once.
            List<string> cityReelList = new List<string>
            {
                "回城卷","地牢逃脱卷","随机传送卷","行会回城卷"
            };
            foreach (var item in cityReelList)
            {
                if (cell.Item.Info.ItemName == item)
                {
                    infos.Add(cell.Item);
                }
            }
        }

        if (infos.Count > 0)
        {
            foreach (ClientUserItem clientUserItem in infos)
            {
                SelectDrugRow cell = DXManager.InitObject<SelectDrugRow>();
                cell.Parent = ClientPanel;
                // Rows with code 3 get no details text from the ItemInfo setter, which fills it
                // only for codes 1 and 2.
                cell.Distinguish = 3;
                cell.ItemInfo = clientUserItem;
                cell.MouseWheel += SelectDrugScrollBar.DoMouseWheel;
                cell.MouseDrag += SelectDrugScrollBar.DoMouseDrag;
                cell.MouseClick += (object o, PointerEventData e) => SelectDrugRow = cell;

                Cells.Add(cell);
            }
        }

        SelectDrugScrollBar.Value = 0;
        SelectDrugScrollBar.MaxValue = Cells.Count * 51;
        SelectDrugScrollBar.VisibleSize = ClientPanel.Size.y;

        Mask.transform.localPosition = new Vector3(16, -40);
        RectTransform rect = Mask.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(ClientPanel.Size.x, ClientPanel.Size.y);
        ClientPanel.transform.SetParent(Mask);
        ClientPanel.transform.localPosition = new Vector3(-6, 0, 0);
        UpdateLocation();
    }

    /// <summary>
    /// Base disposal runs first. Then the selection, its handlers, the owned scroll bar, the panel
    /// and every row are released, each disposed only if not already disposed, and the fields are
    /// nulled.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            infos.Clear();
            _SelectDrugRow = null;
            SelectDrugRowChanged = null;
            if (SelectDrugScrollBar != null)
            {
                if (!SelectDrugScrollBar.IsDisposed)
                    SelectDrugScrollBar.Dispose();

                SelectDrugScrollBar = null;
            }
            if (ClientPanel != null)
            {
                if (!ClientPanel.IsDisposed)
                    ClientPanel.Dispose();

                ClientPanel = null;
            }

            if (Cells != null)
            {
                for (int i = 0; i < Cells.Count; i++)
                {
                    if (Cells[i] != null)
                    {
                        if (!Cells[i].IsDisposed)
                            Cells[i].Dispose();

                        Cells[i] = null;
                    }
                }
                Cells.Clear();
                Cells = null;
            }
        }
    }
}
