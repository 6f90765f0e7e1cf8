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

	public void OnPointerDown(PointerEventData eventData)
	{
		bool flag = eventData.button == PointerEventData.InputButton.Right;
		if (flag)
		{
			bool flag2 = GameScene.Game != null;
			if (flag2)
			{
				GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		bool flag = GameScene.Game != null;
		if (flag)
		{
			GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
		}
	}

	public void Init()
	{
		CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out this.library);
		CEnvir.LibraryList.TryGetValue(LibraryFile.ArmourOld, out this.Equiplib);
		CEnvir.LibraryList.TryGetValue(LibraryFile.Mounts, out this.Mountlib);
		bool flag = SingleInstance<GiftBagManager>.instance.Datas.Count == 0;
		if (flag)
		{
			GameScene.Game.TopButtonArrayBox.dxGenerous.Visible = false;
		}
		else
		{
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
		this.MyPingPong(this.Equip.transform.localPosition.y, this.Equip.transform.localPosition.y + 30f);
	}

	private void MyPingPong(float from, float to)
	{
		this.Equip.transform.DOLocalMoveY(to, 2f, false).OnComplete(delegate()
		{
			this.MyPingPong(to, from);
		});
	}

	private void Recharge()
	{
		bool flag = this.data.State == 0;
		if (flag)
		{
			int type = 0;
			foreach (PrepaditData prepaditData in SingleInstance<PrepaditDataManager>.instance.prepaditDatas)
			{
				bool flag2 = prepaditData.AppproductID == this.data.RechargeId;
				if (flag2)
				{
					type = prepaditData.Type;
				}
			}
			bool isGM = SingleInstance<PrepaditDataManager>.instance.IsGM;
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
					bool flag3 = GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && GameScene.Game.InventoryBox.Grid.Grid[i].Item.InfoIndex == 858;
					if (flag3)
					{
						amount += GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
					}
				}
				MonoSingleInstanceDontDestroy<SDKManager>.instance.Pay(this.data.RechargeId.ToString(), this.data.Name, this.data.Recharge, 1, this.data.Recharge, "个", this.data.Name);
			}
		}
		else
		{
			bool flag4 = this.data.State == 1;
			if (flag4)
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

	private void CreateGiftBag(GiftBagData giftBagData)
	{
		bool flag = giftBagData.ItemId == "";
		if (flag)
		{
			GameScene.Game.UiGenerousGiftBox.Visible = false;
		}
		string[] equipImgIndex = giftBagData.EquipImgIndex.Split(',', StringSplitOptions.None);
		bool flag4 = giftBagData.EquipImgIndex.IndexOf("Weapon") != -1;
		if (flag4)
		{
			string[] weaponId = equipImgIndex[0].Split(':', StringSplitOptions.None);
			this.Equip.texture = this.Equiplib.CreateImage(int.Parse(weaponId[1]), ImageType.Image).Image;
		}
		else
		{
			bool flag5 = giftBagData.EquipImgIndex.IndexOf("Shoes") != -1;
			if (flag5)
			{
				string[] shoesid = equipImgIndex[0].Split(':', StringSplitOptions.None);
				this.Equip.texture = this.Equiplib.CreateImage(int.Parse(shoesid[1]), ImageType.Image).Image;
			}
			else
			{
				bool flag6 = giftBagData.EquipImgIndex.IndexOf("Mount") != -1;
				if (flag6)
				{
					this.Equip.texture = this.Mountlib.CreateImage(27380, ImageType.Image).Image;
				}
				else
				{
					bool flag7 = giftBagData.EquipImgIndex.IndexOf("Male") != -1;
					if (flag7)
					{
						string[] maleId = equipImgIndex[0].Split(':', StringSplitOptions.None);
						string[] femaleId = equipImgIndex[1].Split(':', StringSplitOptions.None);
						bool flag8 = GameScene.Game.User.Gender.ToString() == "Male";
						if (flag8)
						{
							this.Equip.texture = this.Equiplib.CreateImage(int.Parse(maleId[1]), ImageType.Image).Image;
						}
						else
						{
							bool flag9 = GameScene.Game.User.Gender.ToString() == "Female";
							if (flag9)
							{
								this.Equip.texture = this.Equiplib.CreateImage(int.Parse(femaleId[1]), ImageType.Image).Image;
							}
						}
					}
				}
			}
		}
		this.Equip.SetNativeSize();
		GameScene.Game.TopButtonArrayBox.GenerousImage.Index = giftBagData.ImageIndex;
		GameScene.Game.TopButtonArrayBox.GenerousImage.transform.localPosition = new Vector3(0f, 4f);
		this.Name.text = giftBagData.Name;
		Text rechargeAmount = this.RechargeAmount;
		long num = giftBagData.Recharge;
		rechargeAmount.text = num.ToString() + "元";
		Text valueAmount = this.ValueAmount;
		num = giftBagData.Cost;
		valueAmount.text = num.ToString() + "元";
		bool flag10 = giftBagData.Name == "史诗礼包";
		if (flag10)
		{
			this.PurchaseRestrictions.gameObject.SetActive(false);
		}
		else
		{
			this.PurchaseRestrictions.gameObject.SetActive(true);
		}
		bool flag11 = giftBagData.State == 1;
		if (flag11)
		{
			this.BuyBtn.GetComponent<Image>().sprite = this.RechargeSprite;
		}
		else
		{
			bool flag12 = giftBagData.State == 0;
			if (flag12)
			{
				this.BuyBtn.GetComponent<Image>().sprite = this.BuySprite;
			}
		}
		string[] Items = this.data.ItemId.Split(':', StringSplitOptions.None);
		Dictionary<string, int> itemids = new Dictionary<string, int>();
		Dictionary<string, int> itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
		bool flag2 = Items.Length >= 2;
		if (flag2)
		{
			Dictionary<string, int> itemIds1 = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
			itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[1], ";", ",");
			foreach (KeyValuePair<string, int> itemId in itemIds1)
			{
				bool flag3 = GameScene.Game.User.Gender.ToString() == itemId.Key;
				if (flag3)
				{
					itemids.Add(itemId.Key, itemId.Value);
				}
			}
		}
		foreach (KeyValuePair<string, int> itemId2 in itemIds)
		{
			itemids.Add(itemId2.Key, itemId2.Value);
		}
		Helpers.Constitute<RewardItems>(ref this.rewards, itemids.Count, false);
		int i = 0;
		foreach (KeyValuePair<string, int> variable in itemids)
		{
			int itemId3 = -1;
			try
			{
				itemId3 = int.Parse(variable.Key);
				ItemInfo item = Globals.GetItemInfo(itemId3);
				int image = item.Image;
				bool flag13 = item.Effect == ItemEffect.ItemPart;
				if (flag13)
				{
					image = 120;
				}
				this.rewards[i].Init(this.library.CreateImage(image, ImageType.Image).Image, itemId3, variable.Value);
				i++;
			}
			catch (Exception)
			{
				ItemInfo item2 = Globals.GetItemInfo(variable.Value);
				int image2 = item2.Image;
				bool flag14 = item2.Effect == ItemEffect.ItemPart;
				if (flag14)
				{
					image2 = 120;
				}
				this.rewards[i].Init(this.library.CreateImage(image2, ImageType.Image).Image, variable.Value, 1);
				i++;
			}
		}
	}

	private void Update()
	{
		bool flag = Input.touchCount > 0;
		if (flag)
		{
			Touch touch = Input.GetTouch(0);
			bool flag2 = touch.phase == TouchPhase.Began && GameScene.Game.MouseItem != null;
			if (flag2)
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

	public GiftBagData data;

	private MirLibrary library;

	private MirLibrary Equiplib;

	private MirLibrary Mountlib;

	public List<GiftBagData> giftBags = new List<GiftBagData>();

	public RawImage Equip;

	public List<RewardItems> rewards = new List<RewardItems>();
}
