/*
 * Equipment-refining panel that shows an item's current added stats next to freshly rolled ones
 * and sends refine or replace requests. InitPanel first calls ResetPanel, then reads the
 * SelectWashItem reply. It looks up the strengthen level in the character grid, shows the costs,
 * and turns OldAddedStats and NewAddedStats into "name:value" rows. Low/high stat pairs are merged
 * into one range row, and every other stat gets its own row. Old rows carry lock state and the
 * source positions of their stats; new rows carry neither. Both buttons reuse the Slot and
 * gridType stored by the last successful InitPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Scenes;
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;

//装备洗练组件
public class UIEquipBaptize : MonoBehaviour
{
    public Text nameText;
    public RawImage equipmentImage;
    public Text Stranglevel;
    public List<EquipBaptizeAttribute> oldAttributes = new List<EquipBaptizeAttribute>();
    public List<EquipBaptizeAttribute> newAttributes = new List<EquipBaptizeAttribute>();
    public GameObject noChoiseObj;
    public GameObject costObj;
    public GameObject bindcostObj;
    public Text goldCost;
    public Text bindGoldCost;
    public Button BaptizeButton;
    public Button ReplaceButton;
    public int Slot;
    public GridType gridType = GridType.None;
    /// <summary>
    /// Number of old rows built by the last successful InitPanel, counting merged pairs once.
    /// </summary>
    public int oldCount = 0;
    /// <summary>
    /// Set to the size of LockStatList. Inside InitPanel a local of the same name shadows it, which
    /// is why it is assigned through this.num.
    /// </summary>
    public int num = 0;
    private void Awake()
    {
        // Both row lists are prepared before the button handlers are wired.
        Helpers.Constitute(ref oldAttributes,5);
        Helpers.Constitute(ref newAttributes,5);
        BaptizeButton.onClick.AddListener(BaptizeOnClick);
        ReplaceButton.onClick.AddListener(ReplaceOnClick);
    }

    public void InitPanel(SelectWashItem select)
    {
        ResetPanel();
        // If the info lookup fails, the panel stays in its reset state, and Slot and gridType keep
        // their earlier values.
        ItemInfo info = Globals.GetItemInfo(select.InfoIndex);
        if (info != null)
        {
            Slot = select.Slot;
            gridType = select.Type;
            nameText.text = select.ItemName;
            equipmentImage.gameObject.SetActive(true);
            equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(info.Image, ImageType.Image).Image;


            // Scans the character grid for the cell matching the selected slot and grid type. If
            // several cells match, the last one wins; if none match, the text stays empty from
            // ResetPanel.
            foreach (DXItemCell itemcell in Client.Scenes.GameScene.Game.CharacterBox.Grid)//查找到强化等级
            {
                if (itemcell.Item != null && itemcell.Item.Info != null && itemcell.Slot == select.Slot && itemcell.GridType == select.Type)
                {
                    Stranglevel.text = string.Format("+{0}", itemcell.Item.strengthenLevel);                           
                }                    
            }

            noChoiseObj.SetActive(false);
            costObj.SetActive(true);
            bindcostObj.SetActive(true);

            goldCost.text = select.needGlod.ToString();
            bindGoldCost.text = select.lockGold.ToString();


            // Key is the row text and value is the position string pointing back into
            // OldAddedStats.
            Dictionary<string, string> oAttributes = new Dictionary<string,string>();//属性词条及位置
            string OldPhysicsStr = "", OldMagicStr = "", OldSCStr = "", OldNatureStr = "", OldSoulStr = "";
            string OldPhysicsLow = "", OldPhysicsHigh = "";
            string OldMagicLow = "", OldMagicHigh = "";
            string OldSCLow = "", OldSCHigh = "";
            string OldNatureLow = "", OldNatureHigh = "";
            string OldSoulLow = "", OldSoulHigh = "";
            string oldPhysicsStat = "", oldMagicStat = "", oldSCStat = "", oldNatureStat = "", oldSoulStat = "";
            string oldPhysicsHighStat = "", oldMagicHighStat = "", oldSCHighStat = "", oldNatureHighStat = "", oldSoulHighStat = "";

            // Position counter over OldAddedStats. It advances for every stat, matched or not, so
            // stored positions are indices into that list.
            int num = 0;
            foreach (ClientUserItemStat stat in select.OldAddedStats)
            {
                // The ten low/high cases only record amount and position here; they are merged
                // into range rows after the loop.
                switch (stat.Stat)
                {
                    case Stat.PhysicsLow:
                        OldPhysicsLow = stat.Amount.ToString();
                        oldPhysicsStat = num.ToString();
                        break;
                    case Stat.PhysicsHigh:
                        OldPhysicsHigh = stat.Amount.ToString();
                        oldPhysicsHighStat = num.ToString();
                        break;
                    case Stat.MagicLow:
                        OldMagicLow = stat.Amount.ToString();
                        oldMagicStat = num.ToString();
                        break;
                    case Stat.MagicHigh:
                        OldMagicHigh = stat.Amount.ToString();
                        oldMagicHighStat = num.ToString();
                        break;
                    case Stat.SCLow:
                        OldSCLow = stat.Amount.ToString();
                        oldSCStat = num.ToString();
                        break;
                    case Stat.SCHigh:
                        OldSCHigh = stat.Amount.ToString();
                        oldSCHighStat = num.ToString();
                        break;
                    case Stat.NatureLow:
                        OldNatureLow = stat.Amount.ToString();
                        oldNatureStat = num.ToString();
                        break;
                    case Stat.NatureHigh:
                        OldNatureHigh = stat.Amount.ToString();
                        oldNatureHighStat = num.ToString();
                        break;
                    case Stat.SoulLow:
                        OldSoulLow = stat.Amount.ToString();
                        oldSoulStat = num.ToString();
                        break;
                    case Stat.SoulHigh:
                        OldSoulHigh = stat.Amount.ToString();
                        oldSoulHighStat = num.ToString();
                        break;
                    default:
                        // A stat titled X with amount 3 becomes the key "X:+3" with its single
                        // position as the value. Dictionary.Add throws if two stats produce the
                        // same key.
                        oAttributes.Add(string.Format("{0}:+{1}", GetStatName(stat.Stat), stat.Amount), num.ToString());
                        break;
                }
                ++num;
            }
            // All five strings are built even when a pair is absent. The checks below add one only
            // when at least one half was seen; a lone low of 5 gives "物理防御:5-".
            OldPhysicsStr = string.Format("物理防御:" + OldPhysicsLow + "-" + OldPhysicsHigh);
            OldMagicStr = string.Format("魔法防御:" + OldMagicLow + "-" + OldMagicHigh);
            OldSCStr = string.Format("破坏:" + OldSCLow + "-" + OldSCHigh);
            OldNatureStr = string.Format("自然:" + OldNatureLow + "-" + OldNatureHigh);
            OldSoulStr = string.Format("灵魂:" + OldSoulLow + "-" + OldSoulHigh);
            // Value format is "low,high". PhysicsLow at index 0 and PhysicsHigh at index 3 give
            // "0,3". If only PhysicsLow appeared, at index 2, both halves fall back to it and give
            // "2,2".
            if (OldPhysicsLow != string.Empty || OldPhysicsHigh != string.Empty)
                oAttributes.Add(OldPhysicsStr, (oldPhysicsStat != "" ? oldPhysicsStat : oldPhysicsHighStat) + "," + (oldPhysicsHighStat != "" ? oldPhysicsHighStat : oldPhysicsStat));
            if (OldMagicLow != string.Empty || OldMagicHigh != string.Empty)
                oAttributes.Add(OldMagicStr, (oldMagicStat != "" ? oldMagicStat : oldMagicHighStat) + "," + (oldMagicHighStat != "" ? oldMagicHighStat : oldMagicStat));
            if (OldSCLow != string.Empty || OldSCHigh != string.Empty)
                oAttributes.Add(OldSCStr, (oldSCStat != "" ? oldSCStat : oldSCHighStat) + "," + (oldSCHighStat != "" ? oldSCHighStat : oldSCStat));
            if (OldNatureLow != string.Empty || OldNatureHigh != string.Empty)
                oAttributes.Add(OldNatureStr, (oldNatureStat != "" ? oldNatureStat : oldNatureHighStat) + "," + (oldNatureHighStat != "" ? oldNatureHighStat : oldNatureStat));
            if (OldSoulLow != string.Empty || OldSoulHigh != string.Empty)
                oAttributes.Add(OldSoulStr, (oldSoulStat != "" ? oldSoulStat : oldSoulHighStat) + "," + (oldSoulHighStat != "" ? oldSoulHighStat : oldSoulStat));
            // Rows are ordered as non-pair stats in their list order first, then the ranges in the
            // order Physics, Magic, SC, Nature, Soul. The new rows below use the same grouping.
            oldCount = oAttributes.Count;
            this.num = select.LockStatList.Count;
            // Keys and Values of one dictionary enumerate in matching order, so oldStat[i] and
            // oldPosition[i] describe the same row.
            List<string> oldStat = oAttributes.Keys.ToList();//词条                      
            List<string> oldPosition = oAttributes.Values.ToList();//位置
            // Slots past the row count get no action here and stay hidden from ResetPanel.
            for (int i = 0; i < oldAttributes.Count; i++)
            {
                if (i < oAttributes.Count)
                {
                    // Splitting on ':' separates label from value, e.g. "物理防御:5-8" gives "物理防御"
                    // and "5-8". Text without a colon hides the slot.
                    string[] att = oldStat[i].Split(":");
                    if (att.Length >= 2)
                    {
                        oldAttributes[i].gameObject.SetActive(true);
                        // Lock state is matched against the display row i, not against the stat
                        // positions in oldPosition.
                        if (select.LockStatList.Contains(i))
                        {
                            oldAttributes[i].lockup = true;
                            oldAttributes[i].lockButtonimage.sprite = oldAttributes[i].locksprite;
                        }
                        else
                        {
                            oldAttributes[i].lockup = false;
                            oldAttributes[i].lockButtonimage.sprite = oldAttributes[i].onlocksprit;
                        }
                        
                        // The row receives its index, the item's grid location and the position
                        // string, so it can identify its stats on its own.
                        oldAttributes[i].SetData(att[0], att[1], i, gridType, Slot, oldPosition[i]);
                    }
                    else
                    {
                        oldAttributes[i].gameObject.SetActive(false);
                    }
                }
            }

            // The Old*Str variables are reused to build the new range rows; no positions are
            // tracked for the new stats.
            List<string> nAttributes = new List<string>();//洗练后属性
            OldPhysicsStr = "";
            OldMagicStr = "";
            OldSCStr = "";
            OldNatureStr = "";
            OldSoulStr = "";
            string NewPhysicsLow = "", NewPhysicsHigh = "";
            string NewMagicLow = "", NewMagicHigh = "";
            string NewSCLow = "", NewSCHigh = "";
            string NewNatureLow = "", NewNatureHigh = "";
            string NewSoulLow = "", NewSoulHigh = "";
            foreach (ClientUserItemStat stat in select.NewAddedStats)
            {
                switch (stat.Stat)
                {
                    case Stat.PhysicsLow:
                        NewPhysicsLow = stat.Amount.ToString();
                        break;
                    case Stat.PhysicsHigh:
                        NewPhysicsHigh = stat.Amount.ToString();
                        break;
                    case Stat.MagicLow:
                        NewMagicLow = stat.Amount.ToString();
                        break;
                    case Stat.MagicHigh:
                        NewMagicHigh = stat.Amount.ToString();
                        break;
                    case Stat.SCLow:
                        NewSCLow = stat.Amount.ToString();
                        break;
                    case Stat.SCHigh:
                        NewSCHigh = stat.Amount.ToString();
                        break;
                    case Stat.NatureLow:
                        NewNatureLow = stat.Amount.ToString();                        
                        break;
                    case Stat.NatureHigh:
                        NewNatureHigh = stat.Amount.ToString();                        
                        break;
                    case Stat.SoulLow:
                        NewSoulLow = stat.Amount.ToString();
                        break;
                    case Stat.SoulHigh:
                        NewSoulHigh = stat.Amount.ToString();                        
                        break;
                    default:
                        // Same "name:+amount" format as the old rows, kept in a list, so
                        // duplicates do not throw here.
                        nAttributes.Add(string.Format("{0}:+{1}", GetStatName(stat.Stat), stat.Amount));
                        break;
                }
            }
            OldPhysicsStr = string.Format("物理防御:" + NewPhysicsLow + "-" + NewPhysicsHigh);
            OldMagicStr = string.Format("魔法防御:" + NewMagicLow + "-" + NewMagicHigh);
            OldSCStr = string.Format("破坏:" + NewSCLow + "-" + NewSCHigh);
            OldNatureStr = string.Format("自然:" + NewNatureLow + "-" + NewNatureHigh);
            OldSoulStr = string.Format("灵魂:" + NewSoulLow + "-" + NewSoulHigh);
            if (NewPhysicsLow != string.Empty || NewPhysicsHigh != string.Empty)
                nAttributes.Add(OldPhysicsStr);
            if (NewMagicLow != string.Empty || NewMagicHigh != string.Empty)
                nAttributes.Add(OldMagicStr);
            if (NewSCLow != string.Empty || NewSCHigh != string.Empty)
                nAttributes.Add(OldSCStr);
            if (NewNatureLow != string.Empty || NewNatureHigh != string.Empty)
                nAttributes.Add(OldNatureStr);
            if (NewSoulLow != string.Empty || NewSoulHigh != string.Empty)
                nAttributes.Add(OldSoulStr);

            for (int i = 0; i < newAttributes.Count; i++)
            {
                if (i < nAttributes.Count)
                {
                    string[] att = nAttributes[i].Split(":");
                    if (att.Length >= 2)
                    {
                        newAttributes[i].gameObject.SetActive(true);

                        // New rows cannot be locked, so the lock button is both disabled and
                        // hidden, and an empty position string is passed.
                        newAttributes[i].lockButton.enabled = false;
                        newAttributes[i].lockButton.gameObject.SetActive(false);
                        newAttributes[i].SetData(att[0], att[1], i,gridType,Slot,"");
                    }
                }else
                {
                    // Unlike the old-row loop, surplus new slots are hidden explicitly here as
                    // well.
                    newAttributes[i].gameObject.SetActive(false);
                }
            }

        }
    }


    /// <summary>
    /// Reads the StatDescription attribute declared on the enum member through reflection. It
    /// returns its Title, or null when the member has no such attribute.
    /// </summary>
    private string GetStatName(Stat stat)//关联stat
    {
        StatDescription description = stat.GetType().GetMember(stat.ToString())[0].GetCustomAttribute<StatDescription>();
        return description?.Title;
    }


    private void BaptizeOnClick()
    {
        // Slot and gridType are set only by a successful InitPanel. ResetPanel does not clear
        // them, so after the first selection this check keeps passing.
        if (Slot >= 0 && gridType != GridType.None)
        {
            // OperationType 1 is what the baptize button sends; the replace button sends 2 with
            // the same grid location.
            CEnvir.Enqueue(new WashingRefining
            {
                GridType = gridType,
                Slot = Slot,
                OperationType = 1
            });
        }
    }

    private void ReplaceOnClick()
    {
        if (Slot >= 0 && gridType != GridType.None)
        {
            CEnvir.Enqueue(new WashingRefining
            {
                GridType = gridType,
                Slot = Slot,
                OperationType = 2
            });
        }
    }

    /// <summary>
    /// Hides every row and the cost objects and shows the no-selection object. Slot, gridType,
    /// oldCount and num are left unchanged.
    /// </summary>
    public void ResetPanel()
    {
        nameText.text = "";
        equipmentImage.texture = null;
        equipmentImage.gameObject.SetActive(false);
        Stranglevel.text = "";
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
        bindcostObj.SetActive(false);
    }

}
