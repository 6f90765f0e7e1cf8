/*
 * Shows the player's mount: an item cell tied to the mount equipment slot, a picture and name
 * chosen from horseType, and caption and value label pairs filled from keyValuePairs. Awake builds
 * every control once and stores the value labels in DisplayStats, keyed by Stat. Refresh reads
 * keyValuePairs and horseType, so callers set both first and call Refresh again whenever either
 * changes. The cell's BeforeDraw hook calls Draw, which shows a placeholder icon while the slot is
 * empty. Dispose releases the child controls and nulls both dictionaries.
 */
using Client.Controls;
using Library;
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Envir;
using Client.Scenes;
using Client.UserModels;
using Library.Network.ClientPackets;
using Client.Extentions;
using UnityEngine.UI;

public class MountDialog : DXWindow
{
    /// <summary>
    /// Refresh sets its LibraryFile and Index from horseType; with no mount the Index becomes 0.
    /// </summary>
    public DXImageControl imageControl;
    /// <summary>
    /// Read only by Refresh, so a new value shows no change on screen until Refresh runs again.
    /// </summary>
    public HorseType horseType;
    public DXItemCell cell;
    /// <summary>
    /// Refresh fills it from horseType, and sets it to a single space when there is no mount.
    /// </summary>
    public DXLabel Namelabel;

    public DXButton MountWareHouse;

    #region Type

    /// <summary>
    /// 窗口类型
    /// </summary>
    /// <value>The type.</value>
    public override WindowType Type
    {
        get
        {
            return WindowType.None;
        }
    }

    #endregion
    #region CustomSize
    /// <summary>
    /// 自定义大小
    /// </summary>
    /// <value><c>true</c> if custom size; otherwise, <c>false</c>.</value>
    public override bool CustomSize
    {
        get
        {
            return true;
        }
    }

    #endregion
    #region AutomaticVisiblity
    /// <summary>
    /// 自动显示
    /// </summary>
    /// <value><c>true</c> if automatic visiblity; otherwise, <c>false</c>.</value>
    public override bool AutomaticVisiblity
    {
        get
        {
            return true;
        }
    }

    #endregion

    #region Awake
    /// <summary>
    /// 唤醒
    /// </summary>
    protected override void Awake()
    {
        // The base window setup runs before any member below is touched.
        base.Awake();

        gameObject.name = "MountDialog";

        TitleLabel.Text = "坐骑";
        // The positions below are computed from ClientArea and Size, so they are read only after
        // the size has been set.
        SetClientSize(new Vector2Int(352, 190));

        cell = DXManager.InitObject<DXItemCell>();
        cell.Parent = this;

        // Placed 316 pixels right of and 5 pixels below the client area's top-left corner.
        cell.Location = new Vector2Int((int)ClientArea.X + 316, (int)ClientArea.Y + 5 );
        cell.FixedBorder = true;
        cell.Border = true;
        // Binding the cell to GameScene.Game.Equipment with the 坐骑 slot and the Equipment grid
        // type makes it show whatever item that slot holds, rather than an item of its own.
        cell.ItemGrid = GameScene.Game.Equipment;
        cell.Slot = (int)EquipmentSlot.坐骑;
        cell.GridType = GridType.Equipment;

        // Runs before every draw of the cell. Draw sets placeholder index 82 only while the slot
        // is empty and InterfaceLibrary exists.
        cell.BeforeDraw += (o, e) => Draw((DXItemCell)o, 82);

        cell.Enabled = false;

        // Captions and values are laid out in chains. Each value label starts at its caption's x
        // plus the caption's width minus 5, and the next caption starts 100 pixels right of the
        // previous value label. For example, a value label at x = 40 puts the next caption at x =
        // 140.
        var labelVit = DXManager.InitObject<DXLabel>();
        labelVit.Parent = this;
        labelVit.Text = "物防:";
        labelVit.Location = new Vector2Int((int)labelVit.Size.x-20, (int)ClientArea.Height - 20);
        // The 物防 and 魔御 pairs are created hidden. Refresh writes to their MaxAC and MaxMAC labels
        // only in the no-mount case.
        labelVit.Visible = false;

        // DisplayStats already exists here because its field initializer runs when the object is
        // constructed, before Awake.
        DisplayStats[Stat.MaxAC] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.MaxAC].Parent = this;
        DisplayStats[Stat.MaxAC].Location = new Vector2Int((int)labelVit.Location.x + (int)labelVit.Size.x - 5, (int)labelVit.Location.y);
        DisplayStats[Stat.MaxAC].ForeColour = Color.white;
        DisplayStats[Stat.MaxAC].Text = "0-0";
        DisplayStats[Stat.MaxAC].Visible = false;

        var labelMac = DXManager.InitObject<DXLabel>();
        labelMac.Parent = this;
        labelMac.Text = "魔御:";
        labelMac.Location = new Vector2Int((int)DisplayStats[Stat.MaxAC].Location.x + 100, (int)DisplayStats[Stat.MaxAC].Location.y);
        labelMac.Visible = false;

        DisplayStats[Stat.MaxMAC] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.MaxMAC].Parent = this;
        DisplayStats[Stat.MaxMAC].Location = new Vector2Int((int)labelMac.Location.x + (int)labelMac.Size.x - 5, (int)labelMac.Location.y);
        DisplayStats[Stat.MaxMAC].ForeColour = Color.white;
        DisplayStats[Stat.MaxMAC].Text = "0-0";
        DisplayStats[Stat.MaxMAC].Visible = false;

        var labelMDf = DXManager.InitObject<DXLabel>();
        labelMDf.Parent = this;
        labelMDf.Text = "破坏:";

        // The 破坏 caption takes the same spot as the hidden 物防 caption, at ClientArea.Height - 20,
        // so the visible first row starts with it.
        labelMDf.Location = new Vector2Int((int)labelMDf.Size.x - 20, (int)ClientArea.Height - 20);      

        // The 破坏 value is stored under Stat.Accuracy, and Refresh fills it from the MinDC and
        // MaxDC entries.
        DisplayStats[Stat.Accuracy] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.Accuracy].Parent = this;
        DisplayStats[Stat.Accuracy].Location = new Vector2Int((int)labelMDf.Location.x + (int)labelMDf.Size.x - 5, (int)labelMDf.Location.y);
        DisplayStats[Stat.Accuracy].ForeColour = Color.white;
        DisplayStats[Stat.Accuracy].Text = "0-0";

        var labelAgility = DXManager.InitObject<DXLabel>();
        labelAgility.Parent = this;
        labelAgility.Text = "自然:";
        labelAgility.Location = new Vector2Int((int)DisplayStats[Stat.Accuracy].Location.x + 100, (int)DisplayStats[Stat.Accuracy].Location.y);

        DisplayStats[Stat.Agility] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.Agility].Parent = this;
        DisplayStats[Stat.Agility].Location = new Vector2Int((int)labelAgility.Location.x + (int)labelAgility.Size.x - 5, (int)labelAgility.Location.y);
        DisplayStats[Stat.Agility].ForeColour = Color.white;
        DisplayStats[Stat.Agility].Text = "0-0";

        var labelMagic = DXManager.InitObject<DXLabel>();
        labelMagic.Parent = this;
        labelMagic.Text = "灵魂:";
        labelMagic.Location = new Vector2Int((int)DisplayStats[Stat.Agility].Location.x + 100, (int)DisplayStats[Stat.Agility].Location.y);

        DisplayStats[Stat.Magic] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.Magic].Parent = this;
        DisplayStats[Stat.Magic].Location = new Vector2Int((int)labelMagic.Location.x + (int)labelMagic.Size.x - 5, (int)labelMagic.Location.y);
        DisplayStats[Stat.Magic].ForeColour = Color.white;
        DisplayStats[Stat.Magic].Text = "0-0";

        var labelLevel = DXManager.InitObject<DXLabel>();
        labelLevel.Parent = this;
        labelLevel.Text = "舒适:";
        // Starts a second row 20 pixels below the first, 32 pixels left of the 破坏 value label.
        labelLevel.Location = new Vector2Int((int)DisplayStats[Stat.Accuracy].Location.x -32, (int)DisplayStats[Stat.Accuracy].Location.y + 20);

        // Stat.Level holds the 舒适 value, a single number filled from the Comfort entry rather than
        // a range.
        DisplayStats[Stat.Level] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.Level].Parent = this;
        DisplayStats[Stat.Level].Location = new Vector2Int((int)labelLevel.Location.x + (int)labelLevel.Size.x - 5, (int)labelLevel.Location.y);
        DisplayStats[Stat.Level].ForeColour = Color.white;
        DisplayStats[Stat.Level].Text = "0";

        var labelMaxWeight = DXManager.InitObject<DXLabel>();
        labelMaxWeight.Parent = this;
        labelMaxWeight.Text = "背包重量:";
        labelMaxWeight.Location = new Vector2Int((int)DisplayStats[Stat.Level].Location.x + 100, (int)DisplayStats[Stat.Level].Location.y);

        // Shows the BagWeight entry; the first Refresh replaces the initial 0-0 text with a single
        // number.
        DisplayStats[Stat.MaxBagWeight] = DXManager.InitObject<DXLabel>();
        DisplayStats[Stat.MaxBagWeight].Parent = this;
        DisplayStats[Stat.MaxBagWeight].Location = new Vector2Int((int)labelMaxWeight.Location.x + (int)labelMaxWeight.Size.x - 5, (int)labelMaxWeight.Location.y);
        DisplayStats[Stat.MaxBagWeight].ForeColour = Color.white;
        DisplayStats[Stat.MaxBagWeight].Text = "0-0";

        var labelName = DXManager.InitObject<DXLabel>();
        labelName.Parent = this;
        labelName.Text = "名称:";
        // The name row sits 20 pixels above the first stat row.
        labelName.Location = new Vector2Int((int)labelName.Size.x - 20, (int)ClientArea.Height - 40);


        Namelabel = DXManager.InitObject<DXLabel>();
        Namelabel.Parent = this;
        Namelabel.Location = new Vector2Int((int)labelName.Location.x + (int)labelName.Size.x - 5, (int)labelName.Location.y);
        Namelabel.ForeColour = Color.white;

        imageControl = DXManager.InitObject<DXImageControl>();
        imageControl.Parent = this;
        // Starts on the Horse library, which Refresh may switch to PetTail.
        imageControl.LibraryFile = LibraryFile.Horse;
        imageControl.Location = new Vector2Int(150,120);
        imageControl.UseOffSet = true;

        MountWareHouse = DXManager.InitObject<DXButton>();
        MountWareHouse.Parent = this;

        // Placed 50 pixels left of the item cell; its y is the window height minus the cell's y
        // minus 5.
        MountWareHouse.Location = new Vector2Int((int)cell.Location.x - 50,(int)this.Size.y - (int)cell.Location.y -5);
        MountWareHouse.Label.Text = "坐骑仓库";
        MountWareHouse.Size = new Vector2Int(80, DXControl.DefaultHeight);
        MountWareHouse.MouseClick += (o, e) =>
        {
            // Queues an NPCButton packet with key @OpenMount and makes the storage box visible at
            // once, without waiting for a reply.
            CEnvir.Enqueue(new NPCButton()
            {
                Key = "@OpenMount"
            });
            GameScene.Game.NPCMountStorageBox.Visible = true;
        };

        // Making the close button the last sibling puts it after every control added above, so
        // Unity's UI draws it on top of them.
        CloseButton.gameObject.transform.SetAsLastSibling();
        }
    #endregion

    #region Refresh
    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // Every value starts at 0, so a key missing from keyValuePairs shows as 0 or 0-0 rather
        // than failing. The indexer is reached only after ContainsKey succeeds.
        int maxACout = 0;
        int minACout = 0;

        int maxMAC = 0;
        int minMAC = 0;

        int maxMacDf = 0;
        int minMacDf = 0;

        int agility = 0;
        int level = 0;

        //破坏
        if (keyValuePairs.ContainsKey("MaxDC"))
        {
            maxACout = keyValuePairs["MaxDC"];
        }

        if (keyValuePairs.ContainsKey("MinDC"))
        {
            minACout = keyValuePairs["MinDC"];
        }

        // Shown as min-max. For example, MinDC 3 and MaxDC 8 give 3-8, and MaxDC 8 with no MinDC
        // entry gives 0-8.
        DisplayStats[Stat.Accuracy].Text = minACout.ToString() + "-" + maxACout.ToString();

        //自然
        if (keyValuePairs.ContainsKey("MaxMC"))
        {
            maxMAC = keyValuePairs["MaxMC"];
        }

        if (keyValuePairs.ContainsKey("MinMC"))
        {
            minMAC = keyValuePairs["MinMC"];
        }

        // MinMC and MaxMC fill the label stored under Stat.Agility.
        DisplayStats[Stat.Agility].Text = minMAC.ToString() + "-" + maxMAC.ToString();

        //灵魂
        if (keyValuePairs.ContainsKey("MaxSC"))
        {
            maxMacDf = keyValuePairs["MaxSC"];
        }

        if (keyValuePairs.ContainsKey("MinSC"))
        {
            minMacDf = keyValuePairs["MinSC"];
        }

        // MinSC and MaxSC fill the label stored under Stat.Magic.
        DisplayStats[Stat.Magic].Text = minMacDf.ToString() + "-" + maxMacDf.ToString();

        //舒适
        if (keyValuePairs.ContainsKey("Comfort"))
        {
            agility = keyValuePairs["Comfort"];
        }

        // Comfort is a single value written to the Stat.Level label.
        DisplayStats[Stat.Level].Text = agility.ToString();

        //背包重量
        if (keyValuePairs.ContainsKey("BagWeight"))
        {
            level = keyValuePairs["BagWeight"];
        }

        // BagWeight is written as a single value to the Stat.MaxBagWeight label.
        DisplayStats[Stat.MaxBagWeight].Text = level.ToString();

        // The switch runs after the stats are written, so the None case overrides them. Each case
        // sets LibraryFile again because the PetTail cases change it; otherwise a later Horse
        // mount would look up its index in the wrong library. The switch ends the method, so
        // return and break have the same effect here.
        switch (horseType)
        {
            case HorseType.None:
                // With no mount, every label in DisplayStats is set to 0, including the hidden 物防
                // and 魔御 values, replacing the values just read.
                foreach (var value in DisplayStats.Values)
                {
                    value.Text = "0";
                }
                // Only the index is reset; LibraryFile keeps whatever the previous mount set.
                imageControl.Index = 0;
                Namelabel.Text = " ";
                return;
            case HorseType.褐色马:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 2290;
                Namelabel.Text = "褐色马";
                return;
            case HorseType.白马:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 7782;
                Namelabel.Text = "白马";
                return;
            case HorseType.赤兔马:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 12462;
                Namelabel.Text = "赤兔马";
                return;
            case HorseType.黑色战马:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 17782;
                Namelabel.Text = "黑马";
                return;
            case HorseType.白色独角兽:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 22380;
                Namelabel.Text = "白色独角兽";
                return;
            case HorseType.红色独角兽:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 27380;
                Namelabel.Text = "红色独角兽";
                return;
            case HorseType.熊猫:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 32300;
                Namelabel.Text = "熊猫";
                return;
            case HorseType.玄武:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 37300;
                Namelabel.Text = "玄武";
                return;
            case HorseType.龙虾:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 42300;
                Namelabel.Text = "龙虾";
                return;
            case HorseType.凤凰:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 47300;
                Namelabel.Text = "凤凰";
                return;
            case HorseType.老虎:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 52300;
                Namelabel.Text = "老虎";
                break;
            case HorseType.蛮牛:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 57300;
                Namelabel.Text = "蛮牛";
                return;
            case HorseType.美人鱼:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 62300;
                Namelabel.Text = "美人鱼";
                break;
            case HorseType.剑齿虎:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 67300;
                Namelabel.Text = "剑齿虎";
                break;
            case HorseType.獠牙野猪王:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 72300;
                Namelabel.Text = "獠牙野猪王";
                break;
            case HorseType.孔雀:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 77300;
                Namelabel.Text = "孔雀";
                break;
            case HorseType.白虎:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 82300;
                Namelabel.Text = "白虎";
                break;
            case HorseType.豹王:
                imageControl.LibraryFile = LibraryFile.Horse;
                imageControl.Index = 87300;
                Namelabel.Text = "豹王";
                break;
            case HorseType.白狮:
                // This case and the two after it draw from the PetTail library instead of Horse.
                imageControl.LibraryFile = LibraryFile.PetTail;
                imageControl.Index = 2300;
                Namelabel.Text = "白狮";
                break;
            case HorseType.麒麟:
                imageControl.LibraryFile = LibraryFile.PetTail;
                imageControl.Index = 7300;
                Namelabel.Text = "麒麟";
                break;
            case HorseType.龙王:
                imageControl.LibraryFile = LibraryFile.PetTail;
                imageControl.Index = 12300;
                Namelabel.Text = "龙王";
                break;
            // Any other HorseType keeps the image and name from the previous Refresh, while the
            // stats above are still updated.
            default:
                break;
        }
    }

    /// <summary>
    /// 空格子默认图标
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    public void Draw(DXItemCell cell, int index)
    {
        // Runs on every draw of the cell through BeforeDraw; without InterfaceLibrary nothing
        // changes.
        if (InterfaceLibrary == null)
        {
            return;
        }

        // While the slot holds an item, DefaultIndex is left as it is.
        if (cell.Item != null)
        {
            return;
        }

        // The index comes from the caller; Awake's hook passes 82.
        cell.DefaultIndex = index;
    }

    #endregion

    #region Dispose

    /// <summary>
    /// 销毁
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // The base window is disposed first, and the child controls after it.
        base.Dispose(disposing);

        if (disposing)
        {
            // Each child is disposed only if it is not already disposed, and its field is nulled
            // afterwards.
            if (cell != null)
            {
                if (!cell.IsDisposed)
                    cell.Dispose();
                cell = null;
            }

            if (Namelabel != null)
            {
                if (!Namelabel.IsDisposed)
                    Namelabel.Dispose();
                Namelabel = null;
            }

            if (imageControl != null)
            {
                if (!imageControl.IsDisposed)
                    imageControl.Dispose();
                imageControl = null;
            }
            

            // Null or already disposed entries are skipped, so a label disposed elsewhere is not
            // disposed again.
            foreach (var entry in DisplayStats)
            {
                if (entry.Value == null || entry.Value.IsDisposed) continue;
                entry.Value.Dispose();
            }

            // Both dictionaries are null after this, so a later Refresh would throw a
            // NullReferenceException on keyValuePairs.
            DisplayStats.Clear();
            DisplayStats = null;
            keyValuePairs.Clear();
            keyValuePairs = null;
        }
    }

    #endregion
    /// <summary>
    /// Maps each displayed Stat to its value label. Awake writes one entry per Stat.
    /// </summary>
    public Dictionary<Stat, DXLabel> DisplayStats = new Dictionary<Stat, DXLabel>();
    /// <summary>
    /// Stat values keyed by name. Refresh reads MaxDC, MinDC, MaxMC, MinMC, MaxSC, MinSC, Comfort
    /// and BagWeight, and ignores all other keys.
    /// </summary>
    public Dictionary<string, int> keyValuePairs=new Dictionary<string, int>();
}
