/*
 * Shows the equipment chosen for gem inlay: its icon, name and strengthen level, plus one hole
 * entry per value in a comma-separated list, each either empty or labelled with an attribute and
 * holding any inserted gem. The inlay step stored in currentStep decides which items the forge
 * window lists on the right: worn gear, Adornment items, or gems filtered by attribute label.
 * ReturnTypeName turns attribute codes into the labels that UIForge.SetGemInlayType matches on.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Client.Models;
using Client.Scenes.Views;
using Client.Scenes.Views.Halls;
using Client.Views;
using Client.Controls;
using Client.Envir;
using Library;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;

public class UIGemInlay : MonoBehaviour
{
    public RawImage equipmentImage;
    public Text NameText;
    public Text Stranglevel;
    public Button equipButton;
    public Text Tips;
    public int Slot;
    public GridType gridType;
    /// <summary>
    /// Set from outside, by UIForge.OpenGemInlay or this panel's equipment button. InitPanel reads
    /// it to pick the right-hand list.
    /// </summary>
    public GemInlayStep currentStep;
    public int OpenGemIndex ;

    /// <summary>
    /// Hole displays are parallel lists indexed by hole number; InitPanel indexes jinduImages and
    /// genItems by positions it checks only against jinduObjs, so those two must be at least as
    /// long.
    /// </summary>
    public List<GameObject> jinduObjs = new List<GameObject>();
    public List<GameObject> jinduImages = new List<GameObject>();
    public List<GenItem> genItems = new List<GenItem>();

    void Awake()
    {
        // The equipment button returns the flow to the first step and shows worn gear on the right
        // again.
        equipButton.onClick.AddListener(() =>
        {
            GameScene.Game.UIForgeBox.uiForge.InitRightBag();
            GameScene.Game.UIForgeBox.uiForge.Tips.text = "点击装备进行宝石镶嵌";
            currentStep = GemInlayStep.ClickEquip;
            OpenGemIndex = -1;
        });
    }

    /// <summary>
    /// Rebuilds the panel from a selection. When the item index is unknown, the panel stays reset,
    /// but the right-hand list still follows currentStep.
    /// </summary>
    public void InitPanel(SelectGemInlayItem select)
    {
        ResetPanel();
        ItemInfo info = Globals.GetItemInfo(select.InfoIndex);
        if (info != null)
        {
            Slot = select.Slot;
            gridType = select.Type;
            NameText.text = info.ItemName;
            equipmentImage.gameObject.SetActive(true);
            equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(info.Image, ImageType.Image).Image;
            // With a strengthen level of 5 the label reads "+5"; the outer Format sees no
            // placeholders and returns the string unchanged.
            Stranglevel.text = string.Format(string.Format("+{0}", select.Item.strengthenLevel));
            // Each comma-separated value is one hole: "None" leaves an empty hole, anything else
            // is an attribute code. For "AC,None", hole 0 gets the "物理防御" label and hole 1 stays
            // empty. Values beyond the number of holes are ignored.
            string[] strings = select.openTypeStr.Split(",");
            for (int i = 0; i < strings.Length; i++)
            {
                if (i < jinduObjs.Count)
                {
                    jinduObjs[i].SetActive(true);
                    genItems[i].gameObject.SetActive(true);
                    if (strings[i] == "None")
                    {
                        jinduImages[i].SetActive(false);
                        genItems[i].ResetItem(i);
                    }
                    else
                    {
                        jinduImages[i].SetActive(true);
                        genItems[i].SetAttributeData( ReturnTypeName(strings[i]),i);  
                    }
                }
            }

            // Each inserted gem gets its Info filled in here, and its Slot picks the hole. Gems
            // whose index is unknown, or whose Slot is past the last hole, are skipped.
            foreach (var clientUserItem in select.stoneItems)
            {
                ItemInfo itemInfo = Globals.GetItemInfo(clientUserItem.InfoIndex);
                if (itemInfo != null)
                {
                    clientUserItem.Info = itemInfo;
                    if (clientUserItem.Slot < genItems.Count)
                    {
                        // The level comes from the digits in the item name joined together: a name
                        // containing "3" gives 3, and "A1B2" gives 12. A name with no digits
                        // leaves an empty string, and Int32.Parse then throws a FormatException.
                        int level = Int32.Parse(Regex.Replace(clientUserItem.Info.ItemName, "[^0-9]+", ""));
                        genItems[clientUserItem.Slot].SetStoneData(  GameScene.Game.UIForgeBox.uiForge.library.CreateImage(itemInfo.Image, ImageType.Image).Image,
                        level , clientUserItem.AddStatValue);
                    }
                }
            }
        }

        switch (currentStep)
        {
            // At the hole step, the right side lists Adornment items.
            case GemInlayStep.ClickHole:
            {
                GameScene.Game.UIForgeBox.uiForge.SetRightBagType(ItemType.Adornment);
            }
                break;
            case GemInlayStep.ClickGem:
            {
                // At the gem step, the right side lists gems that fit the hole's attribute; a
                // gemType of "None" leaves the previous right-hand list as it was.
                if (select.gemType != "None")
                {
                    GameScene.Game.UIForgeBox.uiForge.SetGemInlayType(ReturnTypeName(select.gemType));
                }
            }
                break;
            case GemInlayStep.ClickEquip:
                break;
        }
        
       
    }

    /// <summary>
    /// Maps the attribute codes used in openTypeStr and gemType to their display labels. An unknown
    /// code, such as "LUCK", comes back unchanged and then fits no case in SetGemInlayType.
    /// </summary>
    private string ReturnTypeName(string Type)
    {
        switch (Type)
        {
            case "HEALTH":
            {
                return "生命";
            }
                break;
            case "MANA" :
            {
                return "魔法";
            }
                break;
            case "AC":
            {
                return "物理防御";
            }
                break;
                case "MR":
            {
                return "魔法防御";
            }
                break;
            case "DC":
            {
                return "破坏";
            }
                break;
                case "MC":
            {
                return "自然";
            }
                break;
            case "SC":
            {
                return "灵魂";
            }
                break;
                case "ACCURACY":
            {
                return "准确";
            }
                break;
            case "AGILITY":
            {
                return "敏捷";
            }
                break;
                case "ATTACKSPEED":
            {
                return "攻速";
            }
                break;
            case "REFLECTDAMAGE":
            {
                return "反伤";
            }
                break;
        }

        return Type;
    }

    /// <summary>
    /// Hides every hole and clears the texts but leaves Slot, gridType, currentStep and
    /// OpenGemIndex unchanged; callers set those separately.
    /// </summary>
    public void ResetPanel()
    {
        equipmentImage.gameObject.SetActive(false);
        NameText.text = "";
        Stranglevel.text = "";
        Tips.text = "";
        for (int i = 0; i < jinduObjs.Count; i++)
        {
            jinduObjs[i].SetActive(false);
        }

        for (int i = 0; i < jinduImages.Count; i++)
        {
            jinduImages[i].SetActive(false);
        }

        for (int i = 0; i < genItems.Count; i++)
        {
            genItems[i].gameObject.SetActive(false);
            genItems[i].ResetItem(i);
        }
    }
}
