/*
 * Fills the EquipCompount slots from a list of stuff entries. An empty list hides every slot.
 * Otherwise every slot is shown, ColumnSize 1 entries get zeroed StuffRate records in
 * UISynthesis.stuffRates, and each slot receives its icon, label, limits and counts through
 * SetData.
 */
using System;
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.UI;
using ItemInfo = Library.SystemModels.ItemInfo;

public class EquipStuff : UnityEngine.MonoBehaviour
{
	public void InitStuff(List<stuff> stuffs)
	{
		if (stuffs.Count == 0)
		{
			foreach (EquipCompount equipCompount in this.EquipCompount)
			{
				equipCompount.gameObject.SetActive(false);
			}
			return;
		}
		foreach (EquipCompount equipCompount in this.EquipCompount)
		{
			equipCompount.gameObject.SetActive(true);
		}
		foreach (stuff stuff in stuffs)
		{
			// Appending depends on stuffRates.Count not exceeding stuffs.Count at each step;
			// EquipmentItem clears stuffRates when a synthesis slot is selected.
			if (GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates.Count <= stuffs.Count && stuff.ColumnSize == 1)
			{
				ItemInfo itemInfo = Globals.GetItemInfo((int)stuff.itemId);
				GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates.Add(new StuffRate(itemInfo.ItemName, 0, 0));
			}
		}
		int num = 0;
		// stuffs[i] is read for every slot, so the list needs at least as many entries as there
		// are slots.
		for (int i = 0; i < this.EquipCompount.Count; i++)
		{
			ItemInfo itemInfo = Globals.GetItemInfo((int)stuffs[i].itemId);
			if (itemInfo != null)
			{
				string name = string.Empty;
				// Scroll items show only the maximum; others show "min-max".
				if (itemInfo.Effect == ItemEffect.Scroll)
				{
					name = string.Format("{0}", stuffs[i].MaxNumber);
				}
				else
				{
					name = string.Format("{0}-{1}", stuffs[i].MinNumber, stuffs[i].MaxNumber);
				}
				// ColumnSize 0 zeroes MinNumber in the entry itself and increments num, which
				// becomes the slot's lock2; two such entries before this slot give 2.
				if (stuffs[i].ColumnSize == 0)
				{
					stuffs[i].MinNumber = 0U;
					name = string.Format("{0}-{1}", stuffs[i].MinNumber, stuffs[i].MaxNumber);
					num++;
				}
				long count = 0L;
				// Counts from all matching inventory cells are summed, e.g. stacks of 3 and 4 give
				// 7, which is passed as _count.
				if (stuffs[i].ColumnSize == 2)
				{
					foreach (DXItemCell dxitemCell in GameScene.Game.InventoryBox.Grid.Grid)
					{
						if (dxitemCell.Item != null && dxitemCell.Item.InfoIndex == (long)((ulong)stuffs[i].itemId))
						{
							count += dxitemCell.Item.Count;
						}
					}
				}
				this.EquipCompount[i].SetData(GameScene.Game.UIForgeBox.uiForge.library.CreateImage(itemInfo.Image, ImageType.Image).Image, name, itemInfo.Index, (int)stuffs[i].MinNumber, (int)stuffs[i].MaxNumber, stuffs[i].MinRate, (int)stuffs[i].ColumnSize, (int)count, num);
			}
		}
	}

	public List<EquipCompount> EquipCompount = new List<EquipCompount>();
}
