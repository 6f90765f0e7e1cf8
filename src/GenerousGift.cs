/*
 * Shows the first Type 2 gift bag held by GiftBagManager in a panel with a bobbing equipment or
 * mount picture, the bag's name and prices, a buy or claim button and a row of reward icons.
 * GiftBagManager.Init fills its lists and then calls Init here. Init loads the image libraries and
 * builds the panel through CreateGiftBag, or hides the top-bar button when there is no such bag.
 * The button acts on the bag's State: 0 starts a payment and 1 asks the server to hand over the
 * bag. The pointer handlers and Update keep the game's map button state and cursor item in step
 * while the panel is used.
 */
using Client.Envir;
using Client.Scenes;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Library;
using Library.Network;
using Library.SystemModels;
using SingleInstance;

public class GenerousGift : MonoBehaviour, IPointerMoveHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerMove(PointerEventData eventData)
	{
	}

	/// <summary>
	/// A right-button press records Right in MapControl.MapButtons, and OnPointerUp resets it to
	/// Middle when any button is released.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			if (GameScene.Game != null)
			{
				GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (GameScene.Game != null)
		{
			GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
		}
	}

	/// <summary>
	/// A library that is missing leaves its field null. Only the first bag in the list is shown;
	/// with an empty list the top-bar button is hidden and the panel is left unchanged.
	/// </summary>
	public void Init()
	{
		CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out this.library);
		CEnvir.LibraryList.TryGetValue(LibraryFile.ArmourOld, out this.Equiplib);
		CEnvir.LibraryList.TryGetValue(LibraryFile.Mounts, out this.Mountlib);
		if (SingleInstance<GiftBagManager>.instance.Datas.Count == 0)
		{
			GameScene.Game.TopButtonArrayBox.dxGenerous.Visible = false;
		}
		else
		{
			// This is the manager's own list object, not a copy, so a later GiftBagManager.Init
			// that clears and refills it also changes what this field holds.
			this.giftBags = SingleInstance<GiftBagManager>.instance.Datas;
			this.data = this.giftBags[0];
			this.CreateGiftBag(this.data);
		}
	}

	private void Awake()
	{
		this.BuySprite = Resources.Load<Sprite>("UI/UI/buy");
		this.RechargeSprite = Resources.Load<Sprite>("UI/UI/receive");
		this.CloseBtn.onClick.AddListener(new UnityAction(this.Close));
		this.BuyBtn.onClick.AddListener(new UnityAction(this.Recharge));
		// Starts an endless bob of the Equip image between its current height and 30 units above
		// it.
		this.MyPingPong(this.Equip.transform.localPosition.y, this.Equip.transform.localPosition.y + 30f);
	}

	/// <summary>
	/// Each tween lasts 2 seconds and, when it completes, calls this method again with the ends
	/// swapped, so the image goes to 'to', back to 'from', and so on for as long as the chain runs.
	/// </summary>
	private void MyPingPong(float from, float to)
	{
		this.Equip.transform.DOLocalMoveY(to, 2f, false).OnComplete(delegate()
		{
			this.MyPingPong(to, from);
		});
	}

	/// <summary>
	/// Acts on the bag in data by its State: 0 starts a purchase, 1 sends BuyGiftBag with the bag's
	/// index and Recharge, and any other State does nothing.
	/// </summary>
	private void Recharge()
	{
		if (this.data.State == 0)
		{
			int type = 0;
			// Looks for the prepaid product whose AppproductID matches the bag's RechargeId. If
			// several match, the last one's Type wins; if none match, Type stays 0.
			foreach (PrepaditData prepaditData in SingleInstance<PrepaditDataManager>.instance.prepaditDatas)
			{
				if (prepaditData.AppproductID == this.data.RechargeId)
				{
					type = prepaditData.Type;
				}
			}
			bool isGM = SingleInstance<PrepaditDataManager>.instance.IsGM;
			// A GM account hands the purchase to the server as a PaySelect packet carrying the
			// user's name. Any other account calls SDKManager.Pay with the RechargeId as text, the
			// bag's name and its Recharge value.
			if (isGM)
			{
				CEnvir.Enqueue(new Library.Network.ClientPackets.PaySelect
				{
					appproductID = this.data.RechargeId,
					cName = GameScene.Game.User.Name,
					Type = type
				});
			}
			else
			{
				long amount = 0L;
				for (int i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
				{
					if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex == 858)
					{
						amount += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
					}
				}
				MonoSingleInstanceDontDestroy<SDKManager>.instance.Pay(this.data.RechargeId.ToString(), this.data.Name, this.data.Recharge, 1, this.data.Recharge, "个", this.data.Name);
			}
		}
		else
		{
			if (this.data.State == 1)
			{
				CEnvir.Enqueue(new Library.Network.ClientPackets.BuyGiftBag
				{
					index = this.data.index,
					Recharge = this.data.Recharge
				});
			}
		}
	}

	private void Close()
	{
		GameScene.Game.UiGenerousGiftBox.Visible = false;
	}

	/// <summary>
	/// Fills every panel element from one bag. The reward list below is read from this.data rather
	/// than from the parameter, so data must already point at the same bag; Init sets both.
	/// </summary>
	private void CreateGiftBag(GiftBagData giftBagData)
	{
		// An empty ItemId hides the panel, but the method still goes on to set the picture and
		// texts.
		if (giftBagData.ItemId == "")
		{
			GameScene.Game.UiGenerousGiftBox.Visible = false;
		}
		// EquipImgIndex is tested for keywords in a fixed order (Weapon, Shoes, Mount, then Male),
		// and the first match decides the picture. For Weapon and Shoes, the first comma part is
		// split at ':' and its second piece is parsed as an image index in the ArmourOld library,
		// so a part such as Weapon:15 shows image 15. If no keyword is found, the previous texture
		// stays.
		string[] equipImgIndex = giftBagData.EquipImgIndex.Split(',', StringSplitOptions.None);
		if (giftBagData.EquipImgIndex.IndexOf("Weapon") != -1)
		{
			string[] weaponId = equipImgIndex[0].Split(':', StringSplitOptions.None);
			this.Equip.texture = this.Equiplib.CreateImage(int.Parse(weaponId[1]), ImageType.Image).Image;
		}
		else
		{
			if (giftBagData.EquipImgIndex.IndexOf("Shoes") != -1)
			{
				string[] shoesid = equipImgIndex[0].Split(':', StringSplitOptions.None);
				this.Equip.texture = this.Equiplib.CreateImage(int.Parse(shoesid[1]), ImageType.Image).Image;
			}
			else
			{
				if (giftBagData.EquipImgIndex.IndexOf("Mount") != -1)
				{
					// Mount bags always show the same fixed image from the Mounts library,
					// whatever follows the keyword.
					this.Equip.texture = this.Mountlib.CreateImage(27380, ImageType.Image).Image;
				}
				else
				{
					// The first comma part holds the male index and the second the female one,
					// each after a ':'. The user's Gender name picks which one is shown, and a
					// Gender that is neither name leaves the texture unchanged.
					if (giftBagData.EquipImgIndex.IndexOf("Male") != -1)
					{
						string[] maleId = equipImgIndex[0].Split(':', StringSplitOptions.None);
						string[] femaleId = equipImgIndex[1].Split(':', StringSplitOptions.None);
						if (GameScene.Game.User.Gender.ToString() == "Male")
						{
							this.Equip.texture = this.Equiplib.CreateImage(int.Parse(maleId[1]), ImageType.Image).Image;
						}
						else
						{
							if (GameScene.Game.User.Gender.ToString() == "Female")
							{
								this.Equip.texture = this.Equiplib.CreateImage(int.Parse(femaleId[1]), ImageType.Image).Image;
							}
						}
					}
				}
			}
		}
		// Resizes the RawImage to the chosen texture's own pixel size.
		this.Equip.SetNativeSize();
		// The top-bar button's icon follows the bag's ImageIndex.
		GameScene.Game.TopButtonArrayBox.GenerousImage.Index = giftBagData.ImageIndex;
		GameScene.Game.TopButtonArrayBox.GenerousImage.transform.localPosition = new Vector3(0f, 4f);
		this.Name.text = giftBagData.Name;
		Text rechargeAmount = this.RechargeAmount;
		long num = giftBagData.Recharge;
		// Recharge and Cost are shown as whole numbers followed by a fixed unit suffix.
		rechargeAmount.text = num.ToString() + "元";
		Text valueAmount = this.ValueAmount;
		num = giftBagData.Cost;
		valueAmount.text = num.ToString() + "元";
		// The purchase-limit text is hidden only for one fixed bag name and shown for all others.
		if (giftBagData.Name == "史诗礼包")
		{
			this.PurchaseRestrictions.gameObject.SetActive(false);
		}
		else
		{
			this.PurchaseRestrictions.gameObject.SetActive(true);
		}
		// State 1 shows the receive sprite and State 0 the buy sprite; any other State keeps
		// whichever sprite was set before.
		if (giftBagData.State == 1)
		{
			this.BuyBtn.GetComponent<Image>().sprite = this.RechargeSprite;
		}
		else
		{
			if (giftBagData.State == 0)
			{
				this.BuyBtn.GetComponent<Image>().sprite = this.BuySprite;
			}
		}
		// ItemId holds up to two ':'-separated parts, each turned into key/number pairs by
		// Helpers.GetWeapon. With one part, all of its entries are rewards. With two parts, the
		// first part's entries are kept only where the key equals the user's Gender name, and then
		// every entry of the second part is added. A key present in both makes Dictionary.Add
		// throw.
		string[] Items = this.data.ItemId.Split(':', StringSplitOptions.None);
		Dictionary<string, int> itemids = new Dictionary<string, int>();
		Dictionary<string, int> itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
		if (Items.Length >= 2)
		{
			Dictionary<string, int> itemIds1 = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
			itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[1], ";", ",");
			foreach (KeyValuePair<string, int> itemId in itemIds1)
			{
				if (GameScene.Game.User.Gender.ToString() == itemId.Key)
				{
					itemids.Add(itemId.Key, itemId.Value);
				}
			}
		}
		foreach (KeyValuePair<string, int> itemId2 in itemIds)
		{
			itemids.Add(itemId2.Key, itemId2.Value);
		}
		// The loop below indexes rewards by position, relying on this call for one slot per
		// reward.
		Helpers.Constitute<RewardItems>(ref this.rewards, itemids.Count, false);
		int i = 0;
		foreach (KeyValuePair<string, int> reward in itemids)
		{
			int itemIndex = -1;
			// Each entry is first read as an item index key with a count value, so key 25 with
			// value 3 gives item 25 with a count of 3. When that fails, as for a key that is a
			// Gender name, the catch treats the value as the item index with a count of 1. Any
			// other exception inside the try also lands there.
			try
			{
				itemIndex = int.Parse(reward.Key);
				ItemInfo item = Globals.GetItemInfo(itemIndex);
				int image = item.Image;
				// ItemPart items all use the fixed icon 120 instead of their own Image.
				if (item.Effect == ItemEffect.ItemPart)
				{
					image = 120;
				}
				this.rewards[i].Init(this.library.CreateImage(image, ImageType.Image).Image, itemIndex, reward.Value);
				i++;
			}
			catch (Exception)
			{
				ItemInfo item2 = Globals.GetItemInfo(reward.Value);
				int image2 = item2.Image;
				if (item2.Effect == ItemEffect.ItemPart)
				{
					image2 = 120;
				}
				this.rewards[i].Init(this.library.CreateImage(image2, ImageType.Image).Image, reward.Value, 1);
				i++;
			}
		}
	}

	/// <summary>
	/// A new first touch clears the item held on the cursor.
	/// </summary>
	private void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began && GameScene.Game.MouseItem != null)
			{
				GameScene.Game.MouseItem = null;
			}
		}
	}

	public Text Name;

	public Text ValueAmount;

	public Text RechargeAmount;

	public Text PurchaseRestrictions;

	public Button BuyBtn;

	public Button CloseBtn;

	[HideInInspector]
	public Sprite BuySprite;

	[HideInInspector]
	public Sprite RechargeSprite;

	/// <summary>
	/// The bag currently shown. Recharge reads it, so Init must have picked a bag first.
	/// </summary>
	public GiftBagData data;

	private MirLibrary library;

	private MirLibrary Equiplib;

	private MirLibrary Mountlib;

	public List<GiftBagData> giftBags = new List<GiftBagData>();

	public RawImage Equip;

	/// <summary>
	/// Reward icon slots, one per reward once CreateGiftBag has run.
	/// </summary>
	public List<RewardItems> rewards = new List<RewardItems>();
}
