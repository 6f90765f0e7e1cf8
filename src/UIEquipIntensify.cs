/*
 * Drives the equipment enhancement panel: it shows the selected item, its success rate, its
 * material and gold costs, and its stats before and after the upgrade. The flow starts when a
 * server selectStrengThen packet reaches InitPanel. InitPanel clears the panel and looks up the
 * item's info. It finds the matching item in the character box grid by slot and grid type. It then
 * builds two name-to-text maps of current and projected stats and copies them into the two lists
 * of row widgets. Slot and gridType record the selection, and IntensifyClick later sends them to
 * the server in a StrengThening request. ResetPanel returns everything, including that selection,
 * to the "nothing chosen" state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Client;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Client.Controls;
using Client.Envir;
using Library.SystemModels;
using Library.Network.ServerPackets;
using System.Reflection;

public class UIEquipIntensify : MonoBehaviour
{
    public Text nameText;
    public RawImage equipmentImage;
    public Text Stranglevel;
    public Text successRate;
    public GameObject noChoiseObj;
    public GameObject costObj;
    public Text needItem;
    public Text itemCost;
    public Text goldCost;
    public Button IntensifyButton;

    /// <summary>
    /// Rows for the item's current stats; InitPanel fills at most as many rows as this list holds.
    /// </summary>
    public List<EquipmentAttribute> oldAttributes = new List<EquipmentAttribute>();
    /// <summary>
    /// Rows for the stats the item would have after enhancement, filled the same way as
    /// oldAttributes.
    /// </summary>
    public List<EquipmentAttribute> newAttributes = new List<EquipmentAttribute>();

    /// <summary>
    /// Slot of the selected item; ResetPanel sets it to -1, which IntensifyClick treats as nothing
    /// selected.
    /// </summary>
    public int Slot;
    public GridType gridType;

    //初始化
    private void Awake()
    {

        // Both row lists are prepared with the same arguments so the before and after columns are
        // set up alike.
        Helpers.Constitute(ref oldAttributes, 4, false);
        Helpers.Constitute(ref newAttributes, 4, false);

        // The button does no checks of its own; IntensifyClick decides whether a request is sent.
        IntensifyButton.onClick.AddListener(() => {
            IntensifyClick();
        });
    }

    /// <summary>
    /// Fills the panel from a server selection packet. It always resets first, so a packet whose
    /// item index has no ItemInfo leaves the panel in its empty, nothing-selected state.
    /// </summary>
    public void InitPanel(Library.Network.ServerPackets.selectStrengThen select)
    {
        ResetPanel();
        ItemInfo item = Globals.GetItemInfo(select.clientStrengThen.ItemIndex);
        if(item != null)
        {
            // Slot and grid type are stored only here, so IntensifyClick can send a request only
            // after a packet with a known item has arrived.
            Slot = select.Slot;
            gridType = select.GridType;
            successRate.text = string.Format($"成功率{select.probability}%");
            nameText.text = select.clientStrengThen.ItemName;
            equipmentImage.gameObject.SetActive(true);
            // The icon texture is built from item.Image through the forge box's image library.
            equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(item.Image, ImageType.Image).Image;
            Stranglevel.text = string.Format($"+{select.currentLevel}");
            noChoiseObj.SetActive(false);
            costObj.SetActive(true);
            itemCost.text = $"{select.clientStrengThen.STONE}";
            goldCost.text = $"{select.clientStrengThen.GLOD}";
            needItem.text = select.clientStrengThen.NeedItem;

            for (int i = 0; i < oldAttributes.Count; i++)
            {
                oldAttributes[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < newAttributes.Count; i++)
            {
                newAttributes[i].gameObject.SetActive(false);
            }
            // If no grid cell matches, selecObj stays this freshly built item, and the Info check
            // below decides whether any stat rows appear.
            var selecObj = new ClientUserItem();
            foreach (DXItemCell cell in GameScene.Game.CharacterBox.Grid)
            {
                if (cell.Item == null || cell.Item.Info == null)
                    continue;
                // An item matches only when both slot and grid type match; if several cells
                // matched, the last one would win.
                if (cell.Slot == select.Slot && cell.GridType == select.GridType)
                {
                    selecObj = cell.Item;
                }
            }
            //strengThen info
            var oldAttris = new Dictionary<string, string>();
            var newAttris = new Dictionary<string, string>();
            // Only the stat keys handled by the branches below produce rows; every other stat on
            // the item is ignored.
            if (selecObj.Info != null)
            {
                foreach (var Info in selecObj.Info.Stats.Values)
                {
                    if (Info.Key == Stat.MaxHP)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        // A stat with no display format is skipped entirely, so neither the old
                        // nor the new column gets a row for it.
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Info.Key);
                        var currentValue = formt + " (" + add_format + ")";
                        // Rows are keyed by display name, so a later stat with the same name
                        // replaces the earlier entry in both maps.
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i == 0)
                            {
                                // Only the first value gets the HP bonus; with added MaxHP 20 and
                                // an HP bonus of 10, the new column shows "(+30)".
                                oldList[i] += select.clientStrengThen.HP;
                            }
                        }
                        if (oldList.Count >= 1)
                        {
                            // This format puts "+" on positive values and "-" on negative ones,
                            // and shows zero as "0": 30 becomes "+30" and -3 becomes "-3".
                            currentValue = formt + " (" + String.Format("{0:+#0;-#0;#0}", oldList[0]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MaxMP)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Info.Key);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i == 0)
                            {
                                oldList[i] += select.clientStrengThen.MP;
                            }
                        }
                        if (oldList.Count >= 1)
                        {
                            currentValue = formt + " (" + String.Format("{0:+#0;-#0;#0}", oldList[0]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MinAC || Info.Key == Stat.MaxAC)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        // The old text for both MinAC and MaxAC uses the MaxAC format of the added
                        // stats.
                        var add_format = selecObj.AddedStats.GetFormat(Stat.MaxAC);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            // The bonus goes only to the second value, the upper end of the range.
                            // With added AC 2-5 and an AC bonus of 3, this gives 2-8.
                            if (i != 0)
                            {
                                oldList[i] += select.clientStrengThen.AC;
                            }
                        }
                        // When GetStatNum returns a single value, as in Min mode with a zero max
                        // stat, the new text keeps the unchanged current text.
                        if (oldList.Count >= 2)
                        {
                            currentValue = formt + " (" + String.Format("{0}-{1}", oldList[0], oldList[1]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MinMR || Info.Key == Stat.MaxMR)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Stat.MaxMR);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i != 0)
                            {
                                oldList[i] += select.clientStrengThen.MR;
                            }
                        }
                        if (oldList.Count >= 2)
                        {
                            currentValue = formt + " (" + String.Format("{0}-{1}", oldList[0], oldList[1]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MinDC || Info.Key == Stat.MaxDC)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Stat.MaxDC);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i != 0)
                            {
                                oldList[i] += select.clientStrengThen.DC;
                            }
                        }
                        if (oldList.Count >= 2)
                        {
                            currentValue = formt + " (" + String.Format("{0}-{1}", oldList[0], oldList[1]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MinMC || Info.Key == Stat.MaxMC)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Stat.MaxMC);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i != 0)
                            {
                                oldList[i] += select.clientStrengThen.MC;
                            }
                        }
                        if (oldList.Count >= 2)
                        {
                            currentValue = formt + " (" + String.Format("{0}-{1}", oldList[0], oldList[1]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                    else if (Info.Key == Stat.MinSC || Info.Key == Stat.MaxSC)
                    {
                        var formt = selecObj.Info.Stats.GetFormat(Info.Key);
                        if (formt == null) continue;
                        var name = GetStatName(Info.Key);
                        var add_format = selecObj.AddedStats.GetFormat(Stat.MaxSC);
                        var currentValue = formt + " (" + add_format + ")";
                        oldAttris[name] = currentValue;
                        var oldList = GetStatNum(Info.Key, selecObj.AddedStats);
                        for (int i = 0; i < oldList.Count; i++)
                        {
                            if (i != 0)
                            {
                                oldList[i] += select.clientStrengThen.SC;
                            }
                        }
                        if (oldList.Count >= 2)
                        {
                            currentValue = formt + " (" + String.Format("{0}-{1}", oldList[0], oldList[1]) + ")";
                        }
                        newAttris[name] = currentValue;
                    }
                }
                // j counts filled rows; once every row is used, the remaining entries are skipped,
                // and rows are filled in the dictionary's enumeration order.
                int j = 0;
                foreach (var pair in oldAttris)
                {
                    if (j < oldAttributes.Count)
                    {
                        oldAttributes[j].attribute.text = pair.Key;
                        oldAttributes[j].value.text = pair.Value;
                        oldAttributes[j].gameObject.SetActive(true);
                        j++;
                    }
                }
                j = 0;
                foreach (var pair in newAttris)
                {
                    if (j < newAttributes.Count)
                    {
                        newAttributes[j].attribute.text = pair.Key;
                        newAttributes[j].value.text = pair.Value;
                        newAttributes[j].gameObject.SetActive(true);
                        j++;
                    }
                }
            }
        }
    }

    /*属性名称*/
    string GetStatName(Stat stat)
    {
        // Reads the StatDescription attribute on the enum member that has this stat's name; when
        // the member has no such attribute, the result is null.
        var descriptionAttribute = stat.GetType().GetMember(stat.ToString())[0].GetCustomAttribute<StatDescription>();
        return descriptionAttribute?.Title;
    }
    /// <summary>
    /// Returns the raw number or numbers behind a stat, based on the mode in its StatDescription
    /// attribute. The list is empty if the attribute is missing or the mode is not handled.
    /// </summary>
    List<int> GetStatNum(Stat stat, Stats stats)
    {
        var list = new List<int>();
        var descriptionAttribute = stat.GetType().GetMember(stat.ToString())[0].GetCustomAttribute<StatDescription>();
        if (descriptionAttribute == null) return list;
        var mode = descriptionAttribute.Mode;

        switch (mode)
        {
            case StatType.Default:
                list.Add(stats[stat]);
                return list;
            // A Min stat gives [min, max] when its paired max stat is nonzero; otherwise it gives
            // only [min]. For example, MinAC 2 with MaxAC 5 gives [2, 5], and with MaxAC 0 it
            // gives [2].
            case StatType.Min:
                if (stats[descriptionAttribute.MaxStat] == 0)
                    list.Add(stats[stat]);
                else
                {
                    list.Add(stats[stat]);
                    list.Add(stats[descriptionAttribute.MaxStat]);
                }
                return list;
            // Max and Time stats always give two values, ordered [paired min, this stat], so index
            // 1 is the upper value that the range branches add to.
            case StatType.Max:
            case StatType.Time:
                list.Add(stats[descriptionAttribute.MinStat]);
                list.Add(stats[stat]);
                return list;
            default:
                break;
        }
        return list;
    }

    private void IntensifyClick()
    {
        // Both fields must hold a real selection; after ResetPanel, Slot is -1 and no request is
        // sent.
        if (Slot >= 0 && gridType != 0)
        {
            //强化装备
            CEnvir.Enqueue(new StrengThening()
            {
                GridType = gridType,
                Slot = Slot,
            });
        }
    }

    /// <summary>
    /// Clears every display field, hides all stat rows and the cost area, shows the placeholder
    /// object, and clears the stored selection so a later click does nothing.
    /// </summary>
    public void ResetPanel()
    {
        nameText.text = "";
        equipmentImage.texture = null;
        equipmentImage.gameObject.SetActive(false);
        Stranglevel.text = "";
        // The success text is reset to a 0% rate rather than blanked.
        successRate.text = "成功率0%";
        for (int i = 0; i < oldAttributes.Count; i++)
        {
            oldAttributes[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < newAttributes.Count; i++)
        {
            newAttributes[i].gameObject.SetActive(false);
        }
        noChoiseObj.SetActive(true);
        costObj.SetActive(false);
        Slot = -1;
        gridType = GridType.None;
    }
}
