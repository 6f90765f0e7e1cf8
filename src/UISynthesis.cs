/*
 * Combines equipment. InitPanel takes a Synthesis server packet, shows the target item and splits
 * its materials into three equipStuffs columns by ColumnSize 0, 1 and 2. CompountOnClick reads the
 * entries back from those columns and checks three things: column 0 has chosen items, gold covers
 * column 2 entries without a user item, and each column 2 entry is complete. If all pass, it sends
 * a Synthesis client packet. ResetPanel runs at the start of each InitPanel and trims any column
 * with several entries back to one.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Controls;
using Library;
using Client.Scenes;
using Client.Envir;
using Client.Scenes.Views;
using System.Collections.Generic;
using Library.Network.ClientPackets;
using System.Linq;
using Library.Network.ServerPackets;
using Client.Models;

public class UISynthesis : MonoBehaviour
{
    public Text nameText;
    public Text tipsText;
    public Text SuccessRateText;
    public RawImage equipmentImage;
    public Button CompountButton;
    /// <summary>
    /// Info index of the target item from the last InitPanel, sent as EquidItem; ResetPanel sets it
    /// back to 0.
    /// </summary>
    private int Index;

    /// <summary>
    /// 装备槽位
    /// </summary>
    public int Slot;
    public int SuccessRate;
    /// <summary>
    /// Columns by position: entry 0 holds ColumnSize 0, entry 1 holds 1 and entry 2 holds 2. The
    /// code indexes all three, so the list needs at least three entries.
    /// </summary>
    public List<EquipStuff> equipStuffs = new List<EquipStuff>();
    /// <summary>
    /// Outgoing material list, rebuilt on every click; an aborted click leaves a partial list that
    /// the next click clears.
    /// </summary>
    public List<stuff> stuffs = new List<stuff>();
    public List<StuffRate> stuffRates = new List<StuffRate>();
    public Dictionary<int, int> qq = new Dictionary<int, int>();
    public List<StuffSynthesis> stuffSyntheses = new List<StuffSynthesis>();
    void Awake()
    {
        CompountButton.onClick.AddListener(CompountOnClick);
    }

    private void CompountOnClick()
    {
        // Only InitPanel activates the equipment image, and only for a known item id, so this
        // refuses clicks until such an InitPanel has run.
        if (!equipmentImage.gameObject.activeSelf)
        {
            GameScene.Game.ReceiveChat("你还没有选择合成的武器！", MessageType.Hint);
            return;
        }


        stuffs.Clear();
        foreach (var item1 in equipStuffs[0].EquipCompount)
        {
            stuff stuff = new stuff();
            // Column 0 entries need a chosen user item with info and a nonzero Index, otherwise
            // the click is refused with a hint.
            if (item1.UserItem?.Info == null)
            {
                GameScene.Game.ReceiveChat("你的武器还没有选择完成！", MessageType.Hint);
                return;
            }
            else
            {
                if (item1.UserItem.Index == 0)
                {
                    GameScene.Game.ReceiveChat("你的武器还没有选择完成！", MessageType.Hint);
                    return;
                }
            }
            stuff.ColumnSize = 0;
            stuff.itemId = (ushort)item1.UserItem.Info.Index;
            stuff.Index = (uint)item1.UserItem.Index;
            stuff.MinNumber = (uint)item1.MinNumber;
            stuff.MaxNumber = (uint)item1.MaxNumber;
            stuff.MinRate = (byte)item1.MinRate;
            stuffs.Add(stuff);
        }
        foreach (var item2 in equipStuffs[1].EquipCompount)
        {
            stuff stuff = new stuff();
            stuff.ColumnSize = 1;
            // Unlike column 0, the item id here comes from the entry's own Index, not from its
            // user item's info.
            stuff.itemId = (ushort)item2.Index;
            stuff.Index = (uint)item2.UserItem.Index;
            stuff.MinNumber = (uint)item2.MinNumber;
            stuff.MaxNumber = (uint)item2.MaxNumber;
            stuff.MinRate = (byte)item2.MinRate;
            stuffs.Add(stuff);
        }
        foreach (var item3 in equipStuffs[2].EquipCompount)
        {
            stuff stuff = new stuff();
            stuff.ColumnSize = 2;
            stuff.itemId = (ushort)item3.Index;
            stuff.Index = (uint)item3.UserItem.Index;
            if (stuff.Index == 0)
            {
                //判断金币数量是否足够 
                var GoldNum = (int)GameScene.Game.User.Gold;
                if (item3.MaxNumber >GoldNum)
                {
                    GameScene.Game.ReceiveChat("你的金币不足！", MessageType.Hint);
                    return;
                }

            }
            // Any column 2 entry whose MinNumber is below its MaxNumber aborts the send, for
            // example 3 against 5; equal or larger values pass.
            if (item3.MinNumber < item3.MaxNumber)
            {
                GameScene.Game.ReceiveChat("你的材料还没有准备齐全！", MessageType.Hint);
                return;
            }
            stuff.MinNumber = (uint)item3.MinNumber;
            stuff.MaxNumber = (uint)item3.MaxNumber;
            stuff.MinRate = (byte)item3.MinRate;
            stuffs.Add(stuff);
        }
        // EquidItem is the target info index stored by InitPanel, and Slot is narrowed to a byte.
        CEnvir.Enqueue(new Library.Network.ClientPackets.Synthesis { EquidItem = Index, Material = stuffs,index=(byte)Slot });
    }

    public void InitPanel(Library.Network.ServerPackets.Synthesis select)
    {
        ResetPanel();
        var targetMat = new List<stuff>();
        var Material = new List<stuff>();
        var gold = new List<stuff>();
        GameScene.Game.dXOptionalBox.ItemIndex = 0;
        var item = Globals.GetItemInfo(select.EquidItem);
        if (item != null)
        {
            Index = item.Index;
            equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(item.Image, ImageType.Image).Image;
            equipmentImage.gameObject.SetActive(true);
            nameText.text = item.ItemName;
            // Backslashes in the description become line breaks.
            tipsText.text = select.illustrate.Replace('\\', '\n');
            SuccessRateText.text = $"成功率：{SuccessRate}%";
            // Entries with a ColumnSize other than 0, 1 or 2 are dropped.
            foreach (var mat in select.Material)
            {
                if (mat.ColumnSize == 0)
                {
                    targetMat.Add(mat);
                }
                else if (mat.ColumnSize == 1)
                {
                    Material.Add(mat);
                }
                else if (mat.ColumnSize == 2)
                {
                    gold.Add(mat);
                }
            }
            Helpers.Constitute(ref equipStuffs[0].EquipCompount, targetMat.Count, false);
            Helpers.Constitute(ref equipStuffs[1].EquipCompount, Material.Count, false);
            Helpers.Constitute(ref equipStuffs[2].EquipCompount, gold.Count, false);
            equipStuffs[0].InitStuff(targetMat);
            equipStuffs[1].InitStuff(Material);
            equipStuffs[2].InitStuff(gold);
            equipStuffs[0].gameObject.SetActive(true);
            equipStuffs[1].gameObject.SetActive(true);
            equipStuffs[2].gameObject.SetActive(true);
            // Rebuilds the list of inventory items that match a column 0 material. Each occupied
            // grid cell whose InfoIndex equals a target itemId is added with zeroed extra values,
            // unless stuffSyntheses already holds an entry with that item's Index.
            GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffSyntheses.Clear();
            for (int i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
            {
                if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null)
                {
                    foreach (var item1 in targetMat)
                    {
                        if (stuffSyntheses.FirstOrDefault(a => a.Index == GameScene.Game.InventoryBox.Grid.Grid[i].Item.Index) == null)
                        {
                            if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex == item1.itemId)
                            {
                                GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffSyntheses.Add(new StuffSynthesis(GameScene.Game.InventoryBox.Grid.Grid[i].Item.Index, GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex, 0, 0));
                            }
                        }
                    }
                }
            }

        }
    }

    public void ResetPanel()
    {
        Index = 0;
        SuccessRate = 0;
        nameText.text = "";
        equipmentImage.gameObject.SetActive(false);
        tipsText.text = "";
        SuccessRateText.text = "";
        for (int i = 0; i < equipStuffs.Count; i++)
        {
            equipStuffs[i].gameObject.SetActive(false);
            // Walks backward so a removal does not shift entries not yet visited, and removes
            // nothing once one entry is left; four entries lose indexes 3, 2 and 1 and keep index
            // 0.
            for (int j = equipStuffs[i].EquipCompount.Count - 1; j >= 0; j--)
            {
                if (equipStuffs[i].EquipCompount.Count != 1)
                {
                    // DestroyImmediate removes the object at once rather than at frame end, so the
                    // trimmed rows are gone before InitPanel rebuilds the columns in the same
                    // call.
                    DestroyImmediate(equipStuffs[i].EquipCompount[j].gameObject);
                    equipStuffs[i].EquipCompount.Remove(equipStuffs[i].EquipCompount[j]);
                }

            }
        }
    }
}
