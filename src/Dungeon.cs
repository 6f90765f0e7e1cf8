/*
 * Drives the dungeon panel. It has a row of dungeon-type tabs, a column of dungeon buttons per
 * type, and a detail area with the boss, the level or VIP requirement, entry counts and possible
 * drops. DungeonManager.Init fills the data and then calls Init and CreateDailyActivity here, and
 * DungeonButtonItem clicks call CreateDailyActivity again. The enter button sends the Index kept
 * from the last CreateDailyActivity in an EnterBossCopy packet. Reward cells put items into
 * GameScene.Game.MouseItem, which Update clears on the next touch.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using System.Collections.Generic;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Dungeon : MonoBehaviour, IPointerMoveHandler, IPointerDownHandler, IPointerUpHandler
{
    public MirLibrary library;
    public MirLibrary MonLibrary;
    //奖励物品列表
    public List<DungeonReawardItem> DungeonReawardItems = new List<DungeonReawardItem>();
    //活动类型列表
    public List<DungeonTypeItem> DungeonTypeItems = new List<DungeonTypeItem>();
    //活动内容列表
    public List<DungeonContentItem> DungeonContentItem = new List<DungeonContentItem>();

    //BOSS头像
    public RawImage BossHeadRawImage;
    //描述
    public Text Description;
    //BOSS名
    public Text DungeonLeaderText;
    //副本等级
    public Text DungeonLevelText;
    //整日进入次数
    public Text DungeonCountText;
    //进入按钮
    public Button IntoButton;
    //副本类型列表
    public RectTransform content;
    //副本活动列表
    public RectTransform leftcontent;

    //tips图片
    public Image Tips;

    //活动类型数量
    private int DungeonTypeCount;
    /// <summary>
    /// Index of the dungeon last shown by CreateDailyActivity, and zero until one is shown.
    /// </summary>
    private int Index;
    private void Awake()
    {
        IntoButton.onClick.AddListener(() =>
        {
            CEnvir.Enqueue(new EnterBossCopy { Index = this.Index });
           
        });
        // A click on the tips image toggles the tips box. When the box opens, the tab whose sprite
        // equals liangSprite is taken as the selected type, and its name picks the tips source
        // through GetUrl.
        EventTriggerListener.Add(this.Tips.transform).onPointerClick += delegate (PointerEventData o)
        {
            Client.Scenes.GameScene.Game.TipsBox.IsShow = !Client.Scenes.GameScene.Game.TipsBox.IsShow;
            if (Client.Scenes.GameScene.Game.TipsBox.IsShow)
            {
                foreach (var item in DungeonTypeItems)
                {
                    if (item.GetComponent<Image>().sprite == Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.liangSprite)
                    {
                        Client.Scenes.GameScene.Game.TipsBox.Tips.ShowTips(GetUrl(item.nameText.text));
                    }
                }
            }
        };
    }

    public void OnPointerMove(PointerEventData eventData)
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A right press sets MapControl.MapButtons to Right, and OnPointerUp sets it back to
        // Middle for any button.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            //实际右键按下类型应该为1
            if (GameScene.Game != null)
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
        }
      
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
    }
    /// <summary>
    /// Maps the two known type names to fixed tips sources, and any other name returns
    /// string.Empty.
    /// </summary>
    public string GetUrl(string Name)
    {
        string desc = string.Empty;
        switch (Name)
        {
            case "日常副本":
				desc = "http://update.game.example/upload/GameUpdate/ChuanQi3/Tips/DungeonDaily.txt";
				break;
            case "BOSS之家":
				desc = "http://update.game.example/upload/GameUpdate/ChuanQi3/Tips/DungeonBoss.txt";
				break;
            default:
                break;
        }

        return desc;
    }

    //初始化
    public void Init()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.Game, out library);
        CEnvir.LibraryList.TryGetValue(LibraryFile.Monster, out MonLibrary);
        // The tabs are counted from the keys of DungeonManager.DungeonData, so this must run after
        // DungeonManager.Init has filled it.
        DungeonTypeCount = SingleInstance.SingleInstance<DungeonManager>.instance.DungeonData.Keys.Count;
        // Each tab takes 120, with 5 between tabs and 10 extra. For two types the width is 120*2 +
        // 5*1 + 10 = 255.
        content.sizeDelta = new Vector2(120 * DungeonTypeCount + 5 * (DungeonTypeCount - 1) + 10, content.sizeDelta.y);
        CreateDungeonTypeItem();

        ChangeLeftContent(DungeonContentItem[0]);
    }
    // 生成副本类型
    private void CreateDungeonTypeItem()
    {
        // The keys are copied into a list so that index i pairs the i-th tab with the i-th content
        // list for the same type key.
        var keys = new List<int>();
        foreach (var item in SingleInstance.SingleInstance<DungeonManager>.instance.DungeonData.Keys)
        {
            keys.Add(item);
        }
        Helpers.Constitute(ref DungeonTypeItems, DungeonTypeCount);
        Helpers.Constitute(ref DungeonContentItem, DungeonTypeCount);
        for (int i = 0; i < DungeonTypeCount; i++)
        {
            DungeonTypeItems[i].SetData(keys[i], DungeonContentItem[i]);
            DungeonContentItem[i].transform.SetSiblingIndex(DungeonContentItem[i].transform.GetSiblingIndex() + 1);
            DungeonContentItem[i].SetData(keys[i]);

            //设置默认选中按钮
            if (i == 0)
            {
                // Only the first type starts shown and highlighted, and the others are hidden with
                // the anSptite sprite. The tips handler finds the selected type by this highlight.
                DungeonContentItem[i].gameObject.SetActive(true);
                DungeonTypeItems[i].GetComponent<Image>().sprite = Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.liangSprite;
            }
            else
            {
                DungeonContentItem[i].gameObject.SetActive(false);
                DungeonTypeItems[i].GetComponent<Image>().sprite = Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.anSptite;
            }
        }
    }
    //创建副本活动详情
    public void CreateDailyActivity(DungeonData data)
    {
        Description.text = data.Description;
        Index = data.Index; 
        MonsterInfo mon = null;
        // Scans every monster, so if several share BossID the last match wins.
        foreach (var item in Globals.MonsterInfoList)
        {
            if (item.Index == data.BossID)
            {
                mon = item;
            }
        }
        DungeonLeaderText.text = mon.MonsterName;
        // Type 2 dungeons, the VIP group in DungeonManager, show the required VIP level instead of
        // the level.
        if (data.Type == 2)
        {
            DungeonLevelText.text = "VIP等级" + data.viplevel.ToString();
        }
        else
        {
            DungeonLevelText.text = data.Level.ToString();
        }
        // Shows CanEnterCount over EnterCount, e.g. 2/3 for the values 2 and 3.
        DungeonCountText.text = string.Format("{0}/{1}", data.CanEnterCount, data.EnterCount);

		BossHeadRawImage.texture = MonLibrary.CreateImage((int)mon.Image, Client.Envir.ImageType.Image).Image;
        //奖励可能掉落
        if (data.MayDrop.Count > 0)
        {

            Helpers.Constitute(ref DungeonReawardItems, data.MayDrop.Count);
            int image = 0;
            for (int i = 0; i < data.MayDrop.Count; i++)
            {
                var item = Globals.GetItemInfo(data.MayDrop[i]);
                // Items with the Gold effect use the fixed Game-library image 120 instead of their
                // own Image index.
                if (item.Effect == ItemEffect.Gold)
                {
					image = 120;
				}
                else
                {
                    image = item.Image;
                }
                DungeonReawardItems[i].Init(library.CreateImage(image, Client.Envir.ImageType.Image).Image, data.MayDrop[i]);
            }


        }
        else
        {
            // With no possible drops the reward list is given a count of zero and its first cell
            // is hidden.
            Helpers.Constitute(ref DungeonReawardItems, 0);
            DungeonReawardItems[0].gameObject.SetActive(false);
        }




    }

    //切换副本活动
    public void ChangeLeftContent(DungeonContentItem item)
    {
        // The height is 26 per button, 10 between buttons and 20 extra, so three buttons give 78 +
        // 20 + 20 = 118.
        int leftheight = (26 * item.DungeonButtonItems.Count + 10 * (item.DungeonButtonItems.Count - 1)) + 20;

        leftcontent.sizeDelta = new Vector2(leftcontent.sizeDelta.x, leftheight);

    }

    void Update()
    {
        // Any new touch drops the item held in MouseItem, such as one picked from a reward cell.
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                if (GameScene.Game.MouseItem != null)
                {
                    GameScene.Game.MouseItem = null;
                }
            }
        }
    }
}
