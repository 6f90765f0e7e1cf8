/*
 * Shows the first Type 1 gift bag from GiftBagManager in the recharge panel: its name, required
 * amount, value, an introduction line, a recharge or claim label and reward icons.
 * GiftBagManager.Init calls Init, which loads the GameInter library and builds the panel through
 * CreateGiftBag, or hides the top-bar recharge button when there are no such bags. Rewards are
 * parsed from ItemId as in GenerousGift, except that the first part is filtered by the user's
 * class name instead of gender. The button claims a State 1 bag from the server and opens the
 * prepaid box for a State 0 bag.
 */
using Client.Envir;
using Client.Scenes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Library;
using Library.SystemModels;
using SingleInstance;
public class RechargeGiftBag : MonoBehaviour, IPointerMoveHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
    public Text GiftBagName;
    public Text RechargeAmount;
    public Text ValueAmount;
    public Text Cumulative;
    public Text RechargeLabel;
    public Text IntroduceText;
    public Button CloseBtn;
    public Button RechargeBtn;

    /// <summary>
    /// The bag currently shown. CreateGiftBag reads its ItemId and Recharge reads its State, so
    /// Init must set it first.
    /// </summary>
    public GiftBagData data;
    private MirLibrary library;

    /// <summary>
    /// After Init this refers to the manager's GiftBags list itself, not a copy.
    /// </summary>
    public List<GiftBagData> giftBags = new List<GiftBagData>();
    public List<RewardItems> RewardItems = new List<RewardItems>();
    public List<GiftBagData> giftBagDatas = new List<GiftBagData>();

    public void OnPointerMove(PointerEventData eventData)
	{
		
	}

	/// <summary>
	/// A right-button press records Right in MapControl.MapButtons, and release of any button
	/// resets it to Middle.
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
    /// Sets the top-bar icon and the texts from gift, but builds the reward list from this.data, so
    /// both must refer to the same bag, as Init arranges. An empty ItemId hides the panel, yet the
    /// rest of the method still runs.
    /// </summary>
    public void CreateGiftBag(GiftBagData gift)
    {
        if (gift.ItemId == "")
        {
            GameScene.Game.UiRechargeBox.Visible = false;
        }
        GameScene.Game.TopButtonArrayBox.RechargeImage.Index = gift.ImageIndex;
        GameScene.Game.TopButtonArrayBox.RechargeImage.transform.localPosition = new Vector3(0f, 4f);
        GiftBagName.text = gift.Name;
        RechargeAmount.text = gift.Recharge.ToString() + "元及以上金额";
        ValueAmount.text = gift.Cost.ToString() + "元";
        // The introduction text depends only on whether the name equals one fixed bag name.
        if (gift.Name == "首充礼包")
        {
            IntroduceText.text = "价值\t 的武器和极品道具";
        }
        else
        {
            IntroduceText.text = "价值\t 的坐骑和极品宠物";
        }
        // State 0 labels the button for recharging and State 1 for claiming; any other State keeps
        // the previous label.
        if (gift.State == 0)
        {
            RechargeLabel.text = "充值";
        }
        else if(gift.State == 1)
        {
            RechargeLabel.text = "领取";
        }
        // With two ':' parts, entries of the first part are kept only when their key equals the
        // user's class name, and then all entries of the second part follow. A duplicate key makes
        // Dictionary.Add throw.
        string[] Items = this.data.ItemId.Split(':', StringSplitOptions.None);
        Dictionary<string, int> itemids = new Dictionary<string, int>();
        Dictionary<string, int> itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
        if (Items.Length >= 2)
        {
            Dictionary<string, int> itemIds1 = SingleInstance<Helpers>.instance.GetWeapon(Items[0], ";", ",");
            itemIds = SingleInstance<Helpers>.instance.GetWeapon(Items[1], ";", ",");
            foreach (KeyValuePair<string, int> itemId in itemIds1)
            {
                MirClass @class = GameScene.Game.User.Class;
                if (@class.ToString() == itemId.Key)
                {
                    itemids.Add(itemId.Key, itemId.Value);
                }
            }
        }
        foreach (KeyValuePair<string, int> itemId2 in itemIds)
        {
            itemids.Add(itemId2.Key, itemId2.Value);
        }
        // Rewards are placed by position, relying on this call for one slot per entry.
        Helpers.Constitute<RewardItems>(ref this.RewardItems, itemids.Count, false);
        int i = 0;
        foreach (KeyValuePair<string, int> reward in itemids)
        {
            int itemIndex = -1;
            // A numeric key gives the item index and its value the count. Otherwise, as for a
            // class-name key, the value becomes the item index with a count of 1. Any exception in
            // the try, not only a parse error, falls through to that path. ItemPart items show the
            // fixed icon 120.
            try
            {
                itemIndex = int.Parse(reward.Key);
                ItemInfo item = Globals.GetItemInfo(itemIndex);
                var image = item.Image;
                if (item.Effect == ItemEffect.ItemPart)
                {
                    image = 120;
                }
                this.RewardItems[i].Init(this.library.CreateImage(image, ImageType.Image).Image, itemIndex, reward.Value);
                i++;
            }
            catch (System.Exception)
            {
                ItemInfo item2 = Globals.GetItemInfo(reward.Value);
                var image2 = item2.Image;
                if (item2.Effect == ItemEffect.ItemPart)
                {
                    image2 = 120;
                }
                this.RewardItems[i].Init(this.library.CreateImage(image2, ImageType.Image).Image, reward.Value, 1);
                i++;
            }
        }
    }

    /// <summary>
    /// The library field stays null if GameInter is not loaded. With no Type 1 bags, the top-bar
    /// button is hidden and data is left as it was.
    /// </summary>
    public void Init()
    {
		CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out this.library);
		if (SingleInstance<GiftBagManager>.instance.GiftBags.Count == 0)
		{
			GameScene.Game.TopButtonArrayBox.dxRecharg.Visible = false;
		}
		else
		{
			giftBags = SingleInstance<GiftBagManager>.instance.GiftBags;
			this.data = this.giftBags[0];
			CreateGiftBag(this.data);
		}
    }
    private void Awake()
    {
        CloseBtn.onClick.AddListener(Close);
        RechargeBtn.onClick.AddListener(Recharge);
    }
    private void Close()
    {
        GameScene.Game.UiRechargeBox.Visible = false;
    }

    /// <summary>
    /// State 1 asks the server to hand over the bag, State 0 opens the prepaid panel, and any other
    /// State does nothing.
    /// </summary>
    private void Recharge()
    {
        if (data.State == 1)
        {
            Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.BuyGiftBag
            {
                index = data.index,
                Recharge = data.Recharge,
            });
        }
        else if (data.State == 0)
        {
            GameScene.Game.UIPrepaidBox.Visible = true;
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
}
