/*
 * A UI slot for one synthesis ingredient: SetData fills its icon, label and requirement numbers
 * and sets the icon to half alpha when the requirement is not met. A click on an equipment-type
 * item opens the optional selection box with matching synthesis entries. A click on a Type 1
 * material that is in the inventory opens an amount window instead. Confirming that window writes
 * the chosen count into the shared UISynthesis.stuffRates list and recomputes the success rate
 * from every entry in it. Type 2 slots only show holdings.
 */
using System;
using System.Text;
using UnityEngine;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ItemInfo = Library.SystemModels.ItemInfo;

public class EquipCompount : UnityEngine.MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IEventSystemHandler
{
	private void Awake()
	{
		// OnClick is subscribed once here, so EquipButton must already be assigned when Awake
		// runs.
		this.EquipButton.onClick.AddListener(new UnityAction(this.OnClick));
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}

	/// <summary>
	/// _Type carries the entry's ColumnSize from EquipStuff.InitStuff, _count the summed inventory
	/// quantity for ColumnSize 2, and _lock2 the number of ColumnSize 0 entries counted up to this
	/// slot.
	/// </summary>
	public void SetData(Texture2D texture, string name, int index, int _MinNumber, int _MaxNumber, int _MinRate, int _Type, int _count, int _lock2)
	{
		ItemInfo iteminfo = Globals.GetItemInfo(index);
		this.Item = new ClientUserItem(iteminfo, 1L);
		this.EquipImage.texture = texture;
		this.EquipImage.gameObject.SetActive(true);
		this.EquipName.text = name;
		this.Index = index;
		this.MinNumber = _MinNumber;
		this.MaxNumber = _MaxNumber;
		this.MinRate = _MinRate;
		this.Type = _Type;
		this.lock2 = _lock2;
		// Alpha 0.5 marks a zero or unmet requirement and 1 a usable one; the RGB of the current
		// color is kept.
		if (this.MinNumber == 0)
		{
			this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 0.5f);
		}
		else
		{
			this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 1f);
		}
		// For Type 2 the requirement is checked against what the player holds, and the earlier
		// alpha choice is overwritten.
		if (this.Type == 2)
		{
			// Index 0 compares MaxNumber with the player's gold, e.g. MaxNumber 5000 with 3000
			// gold gives half alpha; the early return skips the inventory lookup below.
			if (this.Index == 0)
			{
				int num = (int)GameScene.Game.User.Gold;
				if (this.MaxNumber > num)
				{
					this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 0.5f);
				}
				else
				{
					this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 1f);
				}
				return;
			}
			else
			{
				// MinNumber now holds the inventory count, so the label reads held-required, e.g.
				// count 3 with MaxNumber 5 shows "3-5" and is dimmed because 3 < 5.
				this.MinNumber = _count;
				this.EquipName.text = string.Format("{0}-{1}", this.MinNumber, this.MaxNumber);
				if (_count >= this.MaxNumber)
				{
					this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 1f);
				}
				else
				{
					this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 0.5f);
				}
			}
		}
		// UserItem is set only for Type 2, and when several cells match, the last one wins.
		for (int i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
		{
			if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && this.Type == 2 && GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex == (long)this.Index)
			{
				this.UserItem = GameScene.Game.InventoryBox.Grid.Grid[i].Item;
			}
		}
	}

	private void OnClick()
	{
		// These seven equipment types open the selection box whatever the slot's Type is.
		if (this.Item.Info.ItemType == ItemType.Weapon || this.Item.Info.ItemType == ItemType.Shoes || this.Item.Info.ItemType == ItemType.Ring || this.Item.Info.ItemType == ItemType.Helmet || this.Item.Info.ItemType == ItemType.Armor || this.Item.Info.ItemType == ItemType.Bracelet || this.Item.Info.ItemType == ItemType.Necklace)
		{
			// sb is reused across clicks, so it is cleared first; matches with Index 7 and 9 give
			// "7:1,9:1,".
			this.sb.Clear();
			foreach (StuffSynthesis stuffSynthesis in GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffSyntheses)
			{
				if (stuffSynthesis.Itemid == this.Index)
				{
					this.sb.Append(string.Format("{0}:1,", stuffSynthesis.Index));
				}
			}
			// lock2 is assigned as the box's type before Init is called.
			GameScene.Game.dXOptionalBox.OptionalBox.type = this.lock2;
			GameScene.Game.dXOptionalBox.OptionalBox.Init(this.sb.ToString(), 2);
			GameScene.Game.dXOptionalBox.TitleLabel.Text = "武器选择";
			GameScene.Game.dXOptionalBox.Visible = true;
			return;
		}
		// Type 2 non-equipment slots only display holdings, so the click is ignored.
		if (this.Type == 2)
		{
			return;
		}
		// Only the first inventory cell with a matching InfoIndex is used; for Type 0 the loop
		// just records UserItem and stops.
		for (int i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
		{
			if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex == (long)this.Index)
			{
				this.UserItem = GameScene.Game.InventoryBox.Grid.Grid[i].Item;
				if (this.Type == 1)
				{
					DXItemAmountWindow dxitemAmountWindow = DXManager.InitObject<DXItemAmountWindow>();
					dxitemAmountWindow.caption = "选择物品";
					dxitemAmountWindow.item = this.UserItem;
					// The amount box is prefilled only when a count was already chosen.
					if (this.MinNumber != 0)
					{
						dxitemAmountWindow.AmountBox.ValueTextBox.TextBox.GetComponent<InputField>().text = this.MinNumber.ToString();
					}
					// Each click creates a new window and attaches a new handler that captures
					// this slot.
					dxitemAmountWindow.ConfirmButton.MouseClick += delegate(object o, PointerEventData a)
					{
						// When MinNumber already equals MaxNumber, confirming changes nothing.
						if (this.MinNumber == this.MaxNumber)
						{
							return;
						}
						// The amount is clamped to MaxNumber, e.g. an amount of 8 with MaxNumber 5
						// stores 5.
						this.MinNumber = (int)dxitemAmountWindow.Amount;
						if ((int)dxitemAmountWindow.Amount >= this.MaxNumber)
						{
							this.MinNumber = this.MaxNumber;
						}
						this.EquipName.text = string.Format("{0}-{1}", this.MinNumber, this.MaxNumber);
						if (this.MinNumber == 0)
						{
							this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 0.5f);
						}
						else
						{
							this.EquipImage.color = new Color(this.EquipImage.color.r, this.EquipImage.color.g, this.EquipImage.color.b, 1f);
						}
						// This StuffRate is only used for its name; every existing entry with that
						// item name gets this slot's rate and count.
						StuffRate item = new StuffRate(this.UserItem.Info.ItemName, this.MinRate, this.MinNumber);
						for (int j = 0; j < GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates.Count; j++)
						{
							if (GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates[j].name == item.name)
							{
								GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates[j].rate = this.MinRate;
								GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates[j].count = this.MinNumber;
							}
						}
						// The success rate is the sum of rate × count over all entries, e.g. rates
						// 10 and 5 with counts 2 and 3 give 35.
						int num = 0;
						foreach (StuffRate stuffRate in GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffRates)
						{
							num += stuffRate.rate * stuffRate.count;
						}
						GameScene.Game.UIForgeBox.uiForge.UISynthesis.SuccessRate = num;
						GameScene.Game.UIForgeBox.uiForge.UISynthesis.SuccessRateText.text = string.Format("成功率：{0}%", GameScene.Game.UIForgeBox.uiForge.UISynthesis.SuccessRate);
					};
					return;
				}
				break;
			}
		}
	}

	public RawImage EquipImage;

	public Text EquipName;

	public Button EquipButton;

	/// <summary>
	/// Item info index; 0 together with Type 2 means a gold requirement.
	/// </summary>
	public int Index;

	/// <summary>
	/// Required minimum, later replaced by the held or chosen count.
	/// </summary>
	public int MinNumber;

	public int MaxNumber;

	public int MinRate;

	/// <summary>
	/// ColumnSize of the entry: 0, 1 or 2 select the branches above.
	/// </summary>
	private int Type;

	public ClientUserItem Item;

	public ClientUserItem UserItem;

	public int lock2;

	public StringBuilder sb = new StringBuilder();
}
