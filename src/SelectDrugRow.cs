/*
 * Renders one selectable row of the drug picker: an item icon cell, a name label and a details
 * label on a coloured background. Assigning ItemInfo fills the icon and name, and for Distinguish
 * 1 or 2 writes the HP or MP amount into the details label. Setting Selected recolours the row;
 * when it becomes true, the row records the item in the ConfigBox slot matching Distinguish,
 * stores the item's info index in Config and saves PlayerPrefs.
 */
using System;
using Client.Controls;
using Client.Scenes;
using Client.Scenes.Views;
using Client.Envir;
using Library;
using UnityEngine;
using Client.UserModels;

//每一行的数据
public class SelectDrugRow : DXControl
{  
    /// <summary>
    /// Image library looked up in Awake and used to build the icon image handed to the config box
    /// on selection.
    /// </summary>
    private MirLibrary library;
    //区分HP，MP类型
    public int Distinguish = 0;
    private bool _Selected;

    //将药品图标框，药品名称，药品详情封装为复选框类型数据
    public bool Selected
    {
        get { return _Selected; }
        set
        {
            // Equal values return early, so recolouring and the config write happen only on a real
            // change.
            if (_Selected == value) return;

            bool oldValue = _Selected;
            _Selected = value;

            OnSelectedChanged(oldValue, value);
        }
    }
    public event EventHandler<EventArgs> SelectedChanged;
    public void OnSelectedChanged(bool oValue, bool nValue)
    {
        //紫色
        BackColour = Selected ? new Color32(80, 80, 125, 255) : new Color32(25, 20, 0, 255);

        //选中以后，生成药品数据
        ItemCell.BorderColour = Selected ? new Color32(198, 166, 99, 255) : new Color32(99, 83, 50, 255);
        // Only selection writes anything; deselection, done by the dialog when another row is
        // picked, just restores the dark colours.
        if (Selected)
        {

            // Stats.Values has unique keys, so the HP branch (code 1) or the MP branch (code 2)
            // runs at most once per selection.
            foreach (var item in ItemInfo.Info.Stats.Values)
            {
                if (item.Key == Stat.HP && Distinguish == 1)
                {
                    GameScene.Game.ConfigBox.take.BloodDrug = ItemInfo.Info.ItemName;
                    MirImage image = library.CreateImage(ItemInfo.Info.Image, ImageType.Image);
                    // Init receives the icon texture, the current stack count, the image size and
                    // the slot it fills.
                    GameScene.Game.ConfigBox.take.Init(image.Image, (int)ItemInfo.Count, image.Width, image.Height, SelectDrug.BloodDrug);
                    Config.BloodDrugIndex = ItemInfo.InfoIndex;
                }
                if (item.Key == Stat.MP && Distinguish == 2)
                {
                    GameScene.Game.ConfigBox.take.BlueMedicine = ItemInfo.Info.ItemName;
                    MirImage image = library.CreateImage(ItemInfo.Info.Image, ImageType.Image);
                    GameScene.Game.ConfigBox.take.Init(image.Image, (int)ItemInfo.Count, image.Width, image.Height, SelectDrug.BlueMedicine);
                    Config.BlueMedicineIndex = ItemInfo.InfoIndex;
                }
            }
            // Return-city rows, code 3, are recorded outside the stat loop, whatever stats the
            // item has.
            if (Distinguish == 3)
            {
                GameScene.Game.ConfigBox.take.ReturnCity = ItemInfo.Info.ItemName;
                MirImage image = library.CreateImage(ItemInfo.Info.Image, ImageType.Image);
                GameScene.Game.ConfigBox.take.Init(image.Image, (int)ItemInfo.Count, image.Width, image.Height, SelectDrug.ReturnCity);
                Config.ReturnCityIndex = ItemInfo.InfoIndex;
            }

            // Flushes PlayerPrefs to disk after the Config assignments above.
            PlayerPrefs.Save();
        }
            
        if (SelectedChanged != null)
            SelectedChanged.Invoke(this, EventArgs.Empty);
    }


    //药品图标框
    public DXItemCell ItemCell;
    //药品名称
    public DXLabel NameLabel;
    //药品详情
    public DXLabel DetailsLabel;

    //药品图标数据
    private ClientUserItem _ItemInfo;
    public ClientUserItem ItemInfo
    {
        get { return _ItemInfo; }
        set
        {
            if (_ItemInfo == value) return;


            ClientUserItem oldValue = _ItemInfo;
            _ItemInfo = value;

            OnClientUseItemInfoChanged(oldValue, value);
        }
    }
    public event EventHandler<EventArgs> ClientUseItemInfoChanged;
    public void OnClientUseItemInfoChanged(ClientUserItem oValue, ClientUserItem nValue)
    {
        if (ClientUseItemInfoChanged != null)
            ClientUseItemInfoChanged.Invoke(this, EventArgs.Empty);

        // A null item still raises the change event but leaves the cells showing whatever they
        // held before.
        if (ItemInfo == null)
            return;

        // The icon cell gets a new ClientUserItem built from the item and its count, held in the
        // one-slot grid set up in Awake.
        ItemCell.Item = new ClientUserItem(ItemInfo, ItemInfo.Count);

        NameLabel.Text = ItemInfo.Info.ItemName;

        // The details text is taken from the stat matching Distinguish; for example, an HP stat of
        // 50 on a code-1 row shows the HP prefix followed by 50.
        foreach (var item in ItemInfo.Info.Stats.Values)
        {
            if (item.Key == Stat.HP && Distinguish == 1)
            {
                DetailsLabel.Text = "血量增加:" + item.Value;
            }
            if (item.Key == Stat.MP && Distinguish == 2)
            {
                DetailsLabel.Text = "蓝量增加:" + item.Value;
            }
        }
    }


    protected override void Awake()
    {
        base.Awake();

        // Rows are 160x40; the dialog spaces them by this height plus a 10-pixel gap.
        Size = new Vector2Int(160, 40);
        DrawTexture = true;

        BackColour = new Color32(25, 20, 0, 255);

        BorderColour = new Color32(198, 166, 99, 255);

        name = "SelectDrugRow";

        //获得装备图片的相关单例
        CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out library);

        //药品图标框
        ItemCell = DXManager.InitObject<DXItemCell>();
        ItemCell.Parent = this;
        ItemCell.Location = new Vector2Int(0, 0);
        ItemCell.FixedBorder = true;
        ItemCell.Border = true;
        ItemCell.ReadOnly = true;
        // A one-element grid with Slot 0 gives the read-only cell a place to hold the item
        // assigned through ItemInfo.
        ItemCell.ItemGrid = new ClientUserItem[1];
        ItemCell.Slot = 0;
        ItemCell.FixedBorderColour = true;
        ItemCell.ShowCountLabel = true;

        //药品名称
        NameLabel = DXManager.InitObject<DXLabel>();
        NameLabel.Parent = this;
        NameLabel.Location = new Vector2Int(42, 0);
        NameLabel.ForeColour = Color.white;
        NameLabel.Outline = true;
        NameLabel.OutlineColour = Color.black;
        NameLabel.IsControl = false;

        //药品详情
        DetailsLabel = DXManager.InitObject<DXLabel>();
        DetailsLabel.Parent = this;
        // Details sit 20 pixels below the name, both to the right of the icon at x 42.
        DetailsLabel.Location = new Vector2Int(NameLabel.Location.x, NameLabel.Location.y + 20);
        DetailsLabel.ForeColour = Color.white;
        DetailsLabel.Outline = true;
        DetailsLabel.OutlineColour = Color.black;
        DetailsLabel.IsControl = false;
    }

    /// <summary>
    /// After base disposal, drops the item and its change handlers and disposes each child control
    /// that is not already disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            _ItemInfo = null;
            ClientUseItemInfoChanged = null;
            if (ItemCell != null)
            {
                if (!ItemCell.IsDisposed)
                    ItemCell.Dispose();

                ItemCell = null;
            }
            if (NameLabel != null)
            {
                if (!NameLabel.IsDisposed)
                    NameLabel.Dispose();

                NameLabel = null;
            }
            if (DetailsLabel != null)
            {
                if (!DetailsLabel.IsDisposed)
                    DetailsLabel.Dispose();

                DetailsLabel = null;
            }
        }
    }
}
