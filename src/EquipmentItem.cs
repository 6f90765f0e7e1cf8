/*
 * A forge grid cell that holds one item reference by Slot and GridType. SetData, SetSynthesis and
 * SetOtherItem fill it, and ResetItem empties it. A click on an empty cell resets the panel of the
 * current forge type. A click on a filled cell queues a network packet chosen by the forge type
 * and, for inlay, by the panel's current step. Selecting a synthesis slot also clears
 * UISynthesis.stuffRates and stores Slot on the synthesis panel.
 */
using System;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ItemInfo = Library.SystemModels.ItemInfo;

public class EquipmentItem : UnityEngine.MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IEventSystemHandler
{
	private void Awake()
	{
		this.myBtn.onClick.AddListener(new UnityAction(this.BtnClick));
		// Cells start empty, with Slot -1 and GridType.None.
		this.ResetItem();
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}

	public void SetData(Texture2D texture, int _strangLevel, int _slot, GridType type, int infoindex)
	{
		// ItemInfoList is searched linearly by Index.
		ItemInfo itemInfo = Globals.ItemInfoList.FirstOrDefault((ItemInfo a) => a.Index == infoindex);
		this.Item = new ClientUserItem(itemInfo, 1L);
		this.itemImage.gameObject.SetActive(true);
		this.itemImage.texture = texture;
		// The level is shown with a plus sign, e.g. 3 becomes "+3".
		this.Stranglevel.text = $"+{_strangLevel}";
		this.Slot = _slot;
		this.gridType = type;
		this.IsEmpty = false;
	}

	/// <summary>
	/// gridType is not set here, so it keeps its previous value, which is None after a reset.
	/// </summary>
	public void SetSynthesis(Texture2D texture, int infoindex, int _slot)
	{
		ItemInfo itemInfo = Globals.ItemInfoList.FirstOrDefault((ItemInfo a) => a.Index == infoindex);
		this.Item = new ClientUserItem(itemInfo, 1L);
		this.itemImage.gameObject.SetActive(true);
		this.itemImage.texture = texture;
		this.IsEmpty = false;
		this.Slot = _slot;
	}

	public void SetOtherItem(Texture2D texture, int _slot, GridType type, string _itemName, string count)
	{
		// Here the item is matched by name instead of index, and count must parse as a long or
		// long.Parse throws.
		ItemInfo itemInfo = Globals.ItemInfoList.FirstOrDefault((ItemInfo a) => a.ItemName == _itemName);
		this.Item = new ClientUserItem(itemInfo, long.Parse(count));
		this.itemImage.gameObject.SetActive(true);
		this.itemImage.texture = texture;
		this.Slot = _slot;
		this.gridType = type;
		this.ItemName = _itemName;
		this.IsEmpty = false;
		this.Number.text = count;
		// A name like "Sword(+5)" splits into three parts, and the middle one is shown as the
		// level; a name without both brackets yields at most two parts and leaves the level label
		// unchanged.
		string[] array = _itemName.Split(new char[]
		{
			'(',
			')'
		});
		if (array.Length > 2)
		{
			this.Stranglevel.text = array[1];
		}
	}

	public void ChangeData(int _strangLevel)
	{
		// The inner Format builds "+N"; the outer Format has no arguments and returns it
		// unchanged.
		this.Stranglevel.text = string.Format(string.Format("+{0}", _strangLevel), Array.Empty<object>());
	}

	private void BtnClick()
	{
		// Forge types not listed in these switches do nothing.
		if (this.IsEmpty)
		{
			switch (GameScene.Game.UIForgeBox.uiForge.forgeType)
			{
			case ForgeType.Intensify:
				GameScene.Game.UIForgeBox.uiForge.UIEquipIntensify.ResetPanel();
				break;
			case ForgeType.Baptize:
				GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.ResetPanel();
				break;
			case ForgeType.Compount:
				GameScene.Game.UIForgeBox.uiForge.UICompount.ResetPanel();
				break;
			case ForgeType.Inlay:
				GameScene.Game.UIForgeBox.uiForge.UIGemInlay.ResetPanel();
				break;
			case ForgeType.RecostBtn:
				GameScene.Game.UIForgeBox.uiForge.UIRecost.ResetPanel();
				break;
			case ForgeType.Synthesis:
				GameScene.Game.UIForgeBox.uiForge.UISynthesis.ResetPanel();
				break;
			}
		}
		else
		{
			switch (GameScene.Game.UIForgeBox.uiForge.forgeType)
			{
			case ForgeType.Intensify:
				CEnvir.Enqueue(new selectStrengThen
				{
					GridType = this.gridType,
					Slot = this.Slot
				});
				break;
			case ForgeType.Baptize:
				CEnvir.Enqueue(new WashingRefining
				{
					GridType = this.gridType,
					Slot = this.Slot,
					OperationType = 0
				});
				break;
			case ForgeType.Compount:
				CEnvir.Enqueue(new selectGem
				{
					GridType = this.gridType,
					Slot = this.Slot
				});
				break;
			case ForgeType.Inlay:
				// ClickEquip selects the equipment. ClickHole and ClickGem both target the
				// equipment stored on the inlay panel, with this cell as the item used, and differ
				// only in OperationType 0 versus 1.
				switch (GameScene.Game.UIForgeBox.uiForge.UIGemInlay.currentStep)
				{
				case GemInlayStep.ClickEquip:
					CEnvir.Enqueue(new selectGemInlay
					{
						GridType = this.gridType,
						Slot = this.Slot
					});
					break;
				case GemInlayStep.ClickHole:
					CEnvir.Enqueue(new openHole
					{
						GridType = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.gridType,
						Slot = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.Slot,
						openSlot = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.OpenGemIndex,
						useItemName = this.ItemName,
						useItemSlot = this.Slot,
						OperationType = 0
					});
					break;
				case GemInlayStep.ClickGem:
					CEnvir.Enqueue(new openHole
					{
						GridType = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.gridType,
						Slot = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.Slot,
						openSlot = GameScene.Game.UIForgeBox.uiForge.UIGemInlay.OpenGemIndex,
						useItemName = this.ItemName,
						useItemSlot = this.Slot,
						OperationType = 1
					});
					break;
				}
				break;
			case ForgeType.RecostBtn:
				CEnvir.Enqueue(new ItemRecast
				{
					GridType = this.gridType,
					Slot = this.Slot,
					OperationType = 0
				});
				break;
			case ForgeType.Synthesis:
				// The key carries the slot number, e.g. slot 4 sends "@_SELECTSYNTHESIS?4"; the
				// cleared stuffRates let InitStuff rebuild them for the new recipe.
				CEnvir.Enqueue(new NPCButton
				{
					Key = string.Format("@_SELECTSYNTHESIS?{0}", this.Slot)
				});
				GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates.Clear();
				GameScene.Game.UIForgeBox.uiForge.UISynthesis.Slot = this.Slot;
				break;
			}
		}
	}

	public void ResetItem()
	{
		this.itemImage.gameObject.SetActive(false);
		this.Stranglevel.text = "";
		this.Number.text = "";
		this.Slot = -1;
		this.gridType = GridType.None;
		this.IsEmpty = true;
		this.Item = null;
	}

	public RawImage itemImage;

	public Text Stranglevel;

	public Text Number;

	public Button myBtn;

	/// <summary>
	/// -1 while the cell is empty.
	/// </summary>
	public int Slot;

	public GridType gridType;

	public bool IsEmpty;

	private ClientUserItem Item;

	private string ItemName;
}
