/*
 * Drives the flower ranking window. FlowerList switches among three tab panels; each switch hides
 * the other two panels and sends that tab's request packet to the server. FlowList.Init fills the
 * ranking rows and reward rows from a SelectFlowerList server packet and hands each row its own
 * entry. Each ranking row lets the player give flowers to whoever holds that rank, using the
 * matching item that FlowList found in the inventory. Clicking a reward prize cell puts a preview
 * item on the cursor, and the next touch clears it in the Update handlers.
 */
using Client.Controls;
using Client.Envir;
using Library;
using Library.SystemModels;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Scenes;
using Client.Scenes.Views;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Root of the window; it holds the three tab buttons and panels and sends the request for
/// whichever panel is opened.
/// </summary>
public class FlowerList : MonoBehaviour, IPointerMoveHandler, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector] public Sprite FlowerSelected;
	[HideInInspector] public Sprite NotFlowerSelected;

	public Button FlowerButton;
	public Button FlowerGiftListButton;
	public Button FloristButton;

	public FlowList FlowList;
	public FlowerGiftList FlowerGiftList;
	public FloristList FloristList;

	public Button FlowerClose;
	public Button FlowerTips;

	public RawImage FlowerGiveRawimage;
	public RawImage FlowerGiftGiveRawimage;

	/// <summary>
	/// Flower list image library, looked up in Awake and used by ChangeFlowerList; it stays null if
	/// the library list has no entry for it.
	/// </summary>
	private MirLibrary library;

	private void Start()
	{
	}

	public void OnPointerMove(PointerEventData eventData)
	{
	}

	/// <summary>
	/// A right-button press writes Right into the map control's MapButtons, and any release below
	/// writes Middle, so a press and release pair leaves it at Middle.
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

	void Awake()
	{
		CEnvir.LibraryList.TryGetValue(LibraryFile.DxFlowerList, out library);

		FlowerSelected = Resources.Load<Sprite>("UI/FlowerList/FlowerChartSideSelection");
		NotFlowerSelected = Resources.Load<Sprite>("UI/FlowerList/FlowerChartSideNoSelection");

		// Each tab handler runs the same steps: show its own panel, hide the other two and the
		// gift list's record and search subviews, give its button the selected sprite and the
		// others the unselected one, then enqueue the request packet for that tab.
		FlowerButton.onClick.AddListener(() =>
		{
			FlowList.gameObject.SetActive(true);
			FlowerGiftList.gameObject.SetActive(false);
			FloristList.gameObject.SetActive(false);

			FlowerGiftList.GiftRecordViwe.gameObject.SetActive(false);
			FlowerGiftList.SearchforPlayersView.gameObject.SetActive(false);

			FlowerButton.GetComponent<Image>().sprite = FlowerSelected;
			FlowerGiftListButton.gameObject.GetComponent<Image>().sprite = NotFlowerSelected;
			FloristButton.gameObject.GetComponent<Image>().sprite = NotFlowerSelected;
			CEnvir.Enqueue(new Library.Network.ClientPackets.SelectFlowerList());
		});

		FlowerGiftListButton.onClick.AddListener(() =>
		{
			FlowList.gameObject.SetActive(false);
			FlowerGiftList.gameObject.SetActive(true);
			FloristList.gameObject.SetActive(false);

			FlowerGiftList.GiftRecordViwe.gameObject.SetActive(false);
			FlowerGiftList.SearchforPlayersView.gameObject.SetActive(false);

			FlowerButton.GetComponent<Image>().sprite = NotFlowerSelected;
			FlowerGiftListButton.gameObject.GetComponent<Image>().sprite = FlowerSelected;
			FloristButton.gameObject.GetComponent<Image>().sprite = NotFlowerSelected;

			CEnvir.Enqueue(new Library.Network.ClientPackets.SelectFlowerGiftList());
		});

		FloristButton.onClick.AddListener(() =>
		{
			FlowList.gameObject.SetActive(false);
			FlowerGiftList.gameObject.SetActive(false);
			FloristList.gameObject.SetActive(true);

			FlowerGiftList.GiftRecordViwe.gameObject.SetActive(false);
			FlowerGiftList.SearchforPlayersView.gameObject.SetActive(false);

			FlowerButton.GetComponent<Image>().sprite = NotFlowerSelected;
			FlowerGiftListButton.gameObject.GetComponent<Image>().sprite = NotFlowerSelected;
			FloristButton.gameObject.GetComponent<Image>().sprite = FlowerSelected;

			CEnvir.Enqueue(new Library.Network.ClientPackets.SelectFloristList());
		});

		FlowerClose.onClick.AddListener(() =>
		{
			GameScene.Game.UIFlowerListBox.Visible = false;
		});

		// Toggles the tips box; the tips text is loaded only when the toggle turns it on, and
		// turning it off just hides it.
		FlowerTips.onClick.AddListener(() =>
		{
			GameScene.Game.TipsBox.IsShow = !GameScene.Game.TipsBox.IsShow;
			if (GameScene.Game.TipsBox.IsShow)
			{
				GameScene.Game.TipsBox.Tips.ShowTips("http://update.example/upload/GameUpdate/ChuanQi3/Tips/FlowerList.txt");
			}
		});
	}

	/// <summary>
	/// The top bar's flower icon takes p.Icon, and both give images load the same GiftRecordIcon
	/// frame from the library looked up in Awake.
	/// </summary>
	public void ChangeFlowerList(ChangeFlowerList p)
	{
		GameScene.Game.TopButtonArrayBox.FlowerListImage.Index = p.Icon;
		FlowerGiveRawimage.texture = library.CreateImage(p.GiftRecordIcon, ImageType.Image).Image;
		FlowerGiftGiveRawimage.texture = library.CreateImage(p.GiftRecordIcon, ImageType.Image).Image;
	}

	private void Update()
	{
		// A new touch while an item is on the cursor clears it, which removes the preview item a
		// prize cell's BtnClick put there.
		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);

			if ((touch.phase == TouchPhase.Began) && (GameScene.Game.MouseItem != null))
				GameScene.Game.MouseItem = null;
		}
	}
}

/// <summary>
/// One reward cell: it shows an item icon and count, and on click it puts a ClientUserItem built
/// from that item on the cursor as a preview.
/// </summary>
public class FlowerListRewardPrize : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public Text num;
	public RawImage ItemRawImage;
	public Button mybutton;

	private ClientUserItem useItem;

	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}

	public void SetData(Texture2D texture, int itemindex, int count)
	{
		gameObject.SetActive(true);
		ItemRawImage.gameObject.SetActive(true);
		ItemRawImage.texture = texture;
		ItemRawImage.SetNativeSize();
		num.text = count.ToString();

		ItemInfo info = Globals.GetItemInfo(itemindex);
		useItem = new ClientUserItem(info, count);
		if (useItem?.Info == null)
			useItem.Info = info;
		// Removing before adding keeps a single BtnClick listener when SetData is called again on
		// a reused cell.
		mybutton.onClick.RemoveListener(BtnClick);
		mybutton.onClick.AddListener(BtnClick);
	}

	public void BtnClick()
	{
		if (useItem?.Info != null)
		{
			GameScene.Game.MouseItem = useItem;
		}
	}

}

/// <summary>
/// One reward row: a rank label plus one prize cell for each item in the row's item string.
/// </summary>
public class FlowerListRewardData : MonoBehaviour
{
	public Text RankReward;
	public List<FlowerListRewardPrize> FlowerListRewardPrizes = new List<FlowerListRewardPrize>();


	private MirLibrary library;

	void Awake()
	{
		CEnvir.LibraryList.TryGetValue(LibraryFile.DxItemIcon, out library);
	}

	public void SetData(FlowerListReward info)
	{
		RankReward.text = $"第{info.rank}名";

		// The item string is parsed with ',' and ':' as separators into pairs whose key is used as
		// the item index and whose value is used as the count; the cell list is sized to the pair
		// count first because the loop below indexes cells from 0.
		Helpers.Constitute(ref FlowerListRewardPrizes, Helpers.instance.GetItem(info.ItemIndex, ",", ":").Count);

		var num = 0;
		foreach (var keyValuePair in Helpers.instance.GetItem(info.ItemIndex, ",", ":"))
		{
			var tempInfo = Globals.GetItemInfo(keyValuePair.Key);
			var image = tempInfo.Image;
			// Items with the Gold effect use a fixed icon index instead of their own Image value.
			if (tempInfo.Effect == ItemEffect.Gold)
			{
				image = 120;
			}

			FlowerListRewardPrizes[num].SetData(library.CreateImage(image, ImageType.Image).Image, keyValuePair.Key, keyValuePair.Value);

			num++;
		}
	}
}

/// <summary>
/// One ranking row for a rank slot (Top); it looks up who holds that rank and shows either that
/// player or the entry requirement.
/// </summary>
public class FlowerListRankingData : MonoBehaviour
{
	public Button GiveButton;
	public Text Name;
	public Text ReceivedQuantity;
	public Text Condition;
	public Image NOImage;
	public Text NoText;

	private string name;
	private byte objectid;
	/// <summary>
	/// True when a ranking entry matched this row's Top; it gates the give button and picks which
	/// labels SetData shows.
	/// </summary>
	private bool IsConditions;

	void Awake()
	{
		GiveButton.onClick.AddListener(() =>
		{
			if (IsConditions)
			{
				DXItemAmountWindow window = DXManager.InitObject<DXItemAmountWindow>();
				window.caption = "赠送玩家";
				// The offered item is the one FlowList.Init found in the inventory by name; it is
				// null when the player holds none.
				window.item = GameScene.Game.UIFlowerListBox.FlowerList.FlowList.Item;
				window.ConfirmButton.MouseClick += (o, a) =>
				{
					// A confirmed amount of zero or less sends nothing; otherwise a GiveFlower
					// packet names the player shown in this row, with the amount cast to int.
					if (window.Amount <= 0) return;
					CEnvir.Enqueue(new GiveFlower()
					{
						Name = name,
						Count = (int)window.Amount
					});
				};
			}
			else
			{
				DXMessageBox.Show("暂无人上榜", "提示", DialogAction.None);
			}
		});
	}

	public void SetData(Sprite _NoSprite, FlwoerContine info, List<FlowerListRanking> flwoers, string ItemName)
	{
		NOImage.sprite = _NoSprite;

		// Picks the first ranking entry whose Ranking equals this slot's Top. For example, Top 2
		// with entries ranked 1 and 3 finds no match, so the row shows the threshold text instead
		// of a name.
		var Alist = flwoers.FirstOrDefault(a => a.Ranking == info.Top);

		if (Alist == null)
		{
			IsConditions = false;
		}
		else
		{
			name = Alist.Name;
			IsConditions = true;
		}

		// Ranks 1 to 3 get medal sprites from FlowList, so the number text is shown only for ranks
		// above 3.
		if (info.Top > 3)
		{
			NoText.gameObject.SetActive(true);
			NoText.text = info.Top.ToString();
		}
		else
		{
			NoText.gameObject.SetActive(false);
		}

		if (IsConditions)
		{
			Name.text = "名称：" + name;
			ReceivedQuantity.text = $"收到{ItemName}:{Alist.Num}";
			Name.gameObject.SetActive(true);
			ReceivedQuantity.gameObject.SetActive(true);
			Condition.gameObject.SetActive(false);
		}
		else
		{
			Condition.text = $"收到{ItemName}达{info.Num}以上可上榜";
			Name.gameObject.SetActive(false);
			ReceivedQuantity.gameObject.SetActive(false);
			Condition.gameObject.SetActive(true);
		}
	}

}
/// <summary>
/// Ranking tab panel: it fills rows from the server reply and counts down to the event's end every
/// frame.
/// </summary>
public class FlowList : MonoBehaviour
{
	public Text ActivityTime;
	public Text Countdown;
	/// <summary>
	/// Set from the packet in Init; Update compares it to CEnvir.Now every frame.
	/// </summary>
	public DateTime endTime;
	public Text NumText;
	public Text Title;
	public RectTransform RewardContent;
	public RectTransform RankingContent;

	public List<FlowerListRankingData> FlowerListRankingDatas = new List<FlowerListRankingData>();
	public List<FlowerListRewardData> FlowerListRewardDatas = new List<FlowerListRewardData>();

	private Sprite NO1, NO2, NO3, Rank;
	public ClientUserItem Item;

	void Awake()
	{
		NO1 = Resources.Load<Sprite>("UI/FlowerList/NO1");
		NO2 = Resources.Load<Sprite>("UI/FlowerList/NO2");
		NO3 = Resources.Load<Sprite>("UI/FlowerList/NO3");
		Rank = Resources.Load<Sprite>("UI/FlowerList/Rankinggray");
	}

	public void Init(Library.Network.ServerPackets.SelectFlowerList p)
	{
		// Cleared first so that a reply naming an item the player no longer holds leaves it null
		// instead of keeping an older match.
		Item = null;
		ActivityTime.text = $"活动时间:{p.ActivityTime}";
		endTime = p.EndTime;
		NumText.text = $"我收到的{p.Item}：{p.Num}";
		Title.text = p.Title;

		// Both row lists are resized to the packet's counts before the loops below index them by
		// position.
		Helpers.Constitute(ref FlowerListRankingDatas, p.FlwoerContineList.Count);
		Helpers.Constitute(ref FlowerListRewardDatas, p.RewardsList.Count);

		// Content heights grow per row: 83 units per reward plus 10, and 124 per ranking row plus
		// 5. Three rewards give 259 and four rankings give 501.
		RewardContent.sizeDelta = new Vector2(RewardContent.sizeDelta.x, 83 * p.RewardsList.Count + 10);
		RankingContent.sizeDelta = new Vector2(RankingContent.sizeDelta.x, 124 * p.FlwoerContineList.Count + 5);

		// Scans every inventory slot for an item whose name equals the packet's item name; the
		// loop has no break, so the last match wins.
		for (var i = 0; i < GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
		{
			if (GameScene.Game.InventoryBox.Grid.Grid[i].Item != null)
			{
				if (GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.ItemName == p.Item)
				{
					Item = GameScene.Game.InventoryBox.Grid.Grid[i].Item;
				}
			}
		}
		for (var i = 0; i < p.FlwoerContineList.Count; i++)
		{
			// Tops 1, 2 and 3 get their own medal sprite, and every other rank gets the grey rank
			// sprite.
			switch (p.FlwoerContineList[i].Top)
			{
				case 1:
					FlowerListRankingDatas[i].SetData(NO1, p.FlwoerContineList[i], p.RankingList, p.Item);
					break;
				case 2:
					FlowerListRankingDatas[i].SetData(NO2, p.FlwoerContineList[i], p.RankingList, p.Item);
					break;
				case 3:
					FlowerListRankingDatas[i].SetData(NO3, p.FlwoerContineList[i], p.RankingList, p.Item);
					break;
				default:
					FlowerListRankingDatas[i].SetData(Rank, p.FlwoerContineList[i], p.RankingList, p.Item);
					break;
			}
		}
		for (var i = 0; i < p.RewardsList.Count; i++)
		{
			FlowerListRewardDatas[i].SetData(p.RewardsList[i]);
		}
	}



	/// <summary>
	/// Formats the remaining seconds for the countdown label, and zero or less returns the ended
	/// message. Days, hours and minutes appear only when nonzero, and seconds always appear: 3605
	/// seconds gives 1 hour and 5 seconds, with the zero minutes skipped.
	/// </summary>
	public string TimeToChineseString(int timeInSeconds)
	{
		if (timeInSeconds <= 0)
		{
			return "剩余时间:本次活动已结束";
		}

		// The days/hours/minutes/seconds constructor carries seconds beyond 59 into larger units,
		// so a single seconds value is enough.
		TimeSpan ts = new TimeSpan(0, 0, 0, timeInSeconds);

		var builder = new System.Text.StringBuilder();

		if (ts.Days > 0)
		{
			builder.Append(ts.Days.ToString("0#"));
			builder.Append("天");
		}
		if (ts.Hours > 0)
		{
			builder.Append(ts.Hours.ToString("0#"));
			builder.Append("时");
		}
		if (ts.Minutes > 0)
		{
			builder.Append(ts.Minutes.ToString("0#"));
			builder.Append("分");
		}
		builder.Append(ts.Seconds.ToString("0#"));
		builder.Append("秒");
		return string.Format("倒计时:{0}", builder);
	}

	private void Update()
	{
		// Remaining whole seconds are recomputed every frame; once endTime has passed the
		// difference is negative and the label switches to the ended message.
		Countdown.text = TimeToChineseString((int)(endTime - CEnvir.Now).TotalSeconds);

		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);

			if ((touch.phase == TouchPhase.Began) && (GameScene.Game.MouseItem != null))
				GameScene.Game.MouseItem = null;
		}
	}

}
