/*
 * Drives the recharge panel and its VIP gift tab. Awake builds the product buttons from
 * PrepaditDataManager's type-1 entries and loads the VIP image library, which Start then uses in
 * InitVip to show the current VIP icon, the progress bar and the remaining cost. The gift button
 * toggles between the recharge and gift views, and on entering the gifts it queues a GetVIPGiftBag
 * request; InitVIPGift fills the gift list from VIPGiftManager. Pointer and touch handlers keep
 * the map button state and the held mouse item in step while the panel is in use.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.LanguageManager;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPrepaid : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IPointerMoveHandler
{
    public RectTransform PrepaidContent;
    public RawImage currentVip;
    public Image progress;
    public Text cost;
    public Text vip;
    public List<PrepaidItem> prepaidItems = new List<PrepaidItem>();
    public  List<VIPGiftNode> VIPGiftItems = new List<VIPGiftNode>();

    MirLibrary library;


    public Button VIPGiftBtn;
    public GameObject VIPGift;
    public GameObject VIPPrepaid;
    public RectTransform Content;

    public bool IsVIPGift=false;
    private Color vipGiftBtnColor;
    void Awake()
    {
        // Init reads PrepaditDataManager as it stands now, so products loaded later appear only
        // after Init is called again.
        Init();
        IsVIPGift = false;
        // The label's color is saved here so ShowPrepaid can restore it after ChangeVIPGift turns
        // it gold.
        vipGiftBtnColor = VIPGiftBtn.GetComponent<Text>().color;
        CEnvir.LibraryList.TryGetValue(LibraryFile.VIP , out library);
        VIPGiftBtn.onClick.AddListener(ChangeVIPGift);
    }

    public void OnPointerMove(PointerEventData eventData)
    {
    }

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
    /// <summary>
    /// Release resets MapButtons to Middle whichever button came up.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    void Start()
    {
        InitVip();
    }
    void ChangeVIPGift()
    {
        if (IsVIPGift)
        {
            ShowPrepaid();
        }
        else
        {
            VIPGiftBtn.GetComponent<Text>().text = "点击返回充值界面";
            Color color = new Color();
            ColorUtility.TryParseHtmlString("#FFD700",out color);
            VIPGiftBtn.GetComponent<Text>().color = color;
            VIPGift.gameObject.SetActive(true);
            VIPPrepaid.gameObject.SetActive(false);
            IsVIPGift = true;
            CEnvir.Enqueue(new GetVIPGiftBag { });
        }
        
    }

    // Back from the VIP gifts to the recharge view, the button's label as it was at the start.
    public void ShowPrepaid()
    {
        VIPGiftBtn.GetComponent<Text>().text = "点击查看VIP礼包";
        VIPGiftBtn.GetComponent<Text>().color = vipGiftBtnColor;
        VIPGift.gameObject.SetActive(false);
        VIPPrepaid.gameObject.SetActive(true);
        IsVIPGift = false;
    }

    public void InitVip()
    {
        // An icon index of 0 means no icon, so the image is hidden instead of loaded.
        if (VIPLevelManager.instance.CurrentVipIcon(VIPLevelManager.instance.Vip) == 0)
        {
            currentVip.gameObject.SetActive(false);
        }
        else
        {
            currentVip.gameObject.SetActive(true);
            currentVip.texture = library.CreateImage(VIPLevelManager.instance.CurrentVipIcon(VIPLevelManager.instance.Vip), ImageType.Image).Image;
        }
        
        // Level 21 is treated as the top: full bar and 0 left. Below it, the bar is total recharge
        // over the next level's cost, e.g. 300 of 1000 gives 0.3 and shows 700 remaining.
        if (VIPLevelManager.instance.Vip != 21)
        {
            progress.fillAmount = VIPLevelManager.instance.TotalRechargeAmount / (float)VIPLevelManager.instance.NextVipCost;
            cost.text = (VIPLevelManager.instance.NextVipCost - VIPLevelManager.instance.TotalRechargeAmount).ToString();
        }
        else
        {
            progress.fillAmount =1;
            cost.text = "0";
        }
        // The label shows the next level, capped at 21.
        vip.text = Math.Min(VIPLevelManager.instance.Vip+1,21).ToString();
    }
    public void Init()
    {
        // Products sit five to a row, 185 high, with 5 between rows plus 10 of padding. For
        // example, 7 type-1 products give 2 rows and a height of 2*185+5+10 = 385.
        int c = (int)Math.Ceiling(PrepaditDataManager.instance.prepaditDatas.Count(a => a.Type == 1) / 5f);
        PrepaidContent.sizeDelta = (new Vector2(PrepaidContent.sizeDelta.x, c * 185 + (c - 1) * 5 + 10));

        CreatePrepaidItem();
    }
    public void InitVIPGift()
    {

        // Each gift row takes 70, plus 10 overall, so 3 gifts give a height of 220.
        Content.sizeDelta = (new Vector2(Content.sizeDelta.x, VIPGiftManager.instance.VIPGiftDatas.Count * 70 + 10));


        CreateVIPGiftItem();
    }


    private void CreateVIPGiftItem()
    {
        List<VIPGiftData> countRanks = VIPGiftManager.instance.VIPGiftDatas;
        Helpers.Constitute(ref VIPGiftItems, countRanks.Count, false);

        for (int i = 0; i < countRanks.Count; i++)
        {
            VIPGiftItems[i].SetData(countRanks[i]);
        }
    }
    private void CreatePrepaidItem()
    {
        List<PrepaditData> countRanks = PrepaditDataManager.instance.prepaditDatas.Where(a => a.Type == 1).ToList();
        Helpers.Constitute(ref prepaidItems, countRanks.Count, false);

        for (int i = 0; i < countRanks.Count; i++)
        {
            prepaidItems[i].Init(countRanks[i]);
        }
    }
    public void HideFirstCharge(int pid)
    {
        for (int i = 0; i < prepaidItems.Count; i++)
        {
            // Every item whose product ID matches is hidden, not only the first.
            if (pid == prepaidItems[i].m_data.ID)
            {
                prepaidItems[i].FirstCharge();
            }
        }
    }
    public void HideFirstCharge(List<int> pids)
    {
        foreach (var pid in pids)
        {
            for (int i = 0; i < prepaidItems.Count; i++)
            {
                if (pid == prepaidItems[i].m_data.ID)
                {
                    prepaidItems[i].FirstCharge();
                }
            }
        }
    }
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // Any new first touch drops whatever item the mouse holds.
                if (GameScene.Game.MouseItem != null)
                    GameScene.Game.MouseItem = null;
            }
        }
    }

}
