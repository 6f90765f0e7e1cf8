/*
 * Runs the title panel, which has a left column of type headers with expandable title lists and a
 * right side comparing the worn title with the picked one. Awake calls Init, which loads the
 * NewInterface image library and sizes the column from the number of title types held by
 * TitleDataManager. Init then builds one header and one content list per type. ChangeWearTitle and
 * ChangeChoiseTitle redraw each side from wearTitle and choiseTitle. The two buttons queue
 * ChangeTitle requests: ID 0 to remove the worn title, or the picked ID to wear it.
 * TitleDataManager.Init must run before Awake, because the type count is read only then.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using SingleInstance;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITitle : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    /// <summary>
    /// The two lists run in parallel: entry i of each belongs to the same title type, and both are
    /// filled by CreateTitleType.
    /// </summary>
    public List<TitleContentItem> titleContents = new List<TitleContentItem>();
    public List<TitleTypeItem> titleTypeItems = new List<TitleTypeItem>();
    public RectTransform LeftContent;
    /// <summary>
    /// Cached in Init and reused by ChangeLeftContent to recompute the base column height.
    /// </summary>
    private int titleTypeCount=0;

    [Header("返回按钮")]
    public Button DownBtn;

    [Header("确认/替换 按钮")]
    public Button UpBtn;

    [Header("当前佩戴称号 图片")]
    public RawImage currentImage;
    [Header("可选择称号 图片")]
    public RawImage choiseImage;

    [Header("当前佩戴称号 底部文本")]
    public Text currentBottomText;
    [Header("可选择称号 底部文本")]
    public Text choiseBottomText;

    [Header("当前拥有获取方式 图片")]
    public Image currentGain;
    [Header("可选择拥有获取方式 图片")]
    public Image choiseGain;
    [Header("当前拥有获取方式 文本")]
    public Text currentGainCondition;
    [Header("可选择拥有获取方式 文本")]
    public Text choiseGainCondition;
    [Header("未获得属性查看 图片")]
    public Image NoHave;
    [Header("当前拥有属性文本 数组")]
    public Text[] currentAttribute;
    [Header("可选择属性文本 数组")]
    public Text[] choiseAttribute;

    /// <summary>
    /// Filled in Init from CEnvir.LibraryList and read when ChangeWearTitle and ChangeChoiseTitle
    /// draw title icons.
    /// </summary>
    MirLibrary library;

    [Header("当前声望/VIP等级文本")]
    public Text ReputationOrVIPLevelText;

    public UITitle()
    {
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp16(this);
        }
    }
    private static XLua.DelegateBridge _c__Hotfix0_ctor;

    void Awake()
    {
        if (__Hotfix0_Awake != null)
        {
            __Hotfix0_Awake.__Gen_Delegate_Imp16(this);
            return;
        }
        Init();
    }
    private static XLua.DelegateBridge __Hotfix0_Awake;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (__Hotfix0_OnPointerDown != null)
        {
            __Hotfix0_OnPointerDown.__Gen_Delegate_Imp20(this, eventData);
            return;
        }
        // A right press sets the map's button state to Right. Any release resets it to Middle in
        // OnPointerUp.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if(GameScene.Game != null)
            {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }
    private static XLua.DelegateBridge __Hotfix0_OnPointerDown;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (__Hotfix0_OnPointerUp != null)
        {
            __Hotfix0_OnPointerUp.__Gen_Delegate_Imp20(this, eventData);
            return;
        }
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }
    private static XLua.DelegateBridge __Hotfix0_OnPointerUp;

    public void Init()
    {
        if (__Hotfix0_Init != null)
        {
            __Hotfix0_Init.__Gen_Delegate_Imp16(this);
            return;
        }
        CEnvir.LibraryList.TryGetValue(Library.LibraryFile.NewInterface,out library);
        titleTypeCount = SingleInstance<TitleDataManager>.instance.titleDatas.Keys.Count;
        // The height allows 36 per header, 10 between headers and 20 of padding. For example, 3
        // types give 108 + 20 + 20 = 148.
        LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, (float)(36 * titleTypeCount + 10 * (titleTypeCount - 1) + 20));
        DownBtn.onClick.AddListener(DownBtnClick);
        UpBtn.onClick.AddListener(UpBtnClick);
        ReputationOrVIPLevelText.gameObject.SetActive(false);
        // Listeners are added rather than replaced, so calling Init a second time would attach
        // each handler again.
        CreateTitleType();
    }
    private static XLua.DelegateBridge __Hotfix0_Init;

    /// <summary>
    /// 重置称号栏
    /// </summary>
    public void InitRightContent()
    {
        if (__Hotfix0_InitRightContent != null)
        {
            __Hotfix0_InitRightContent.__Gen_Delegate_Imp16(this);
            return;
        }
        // Clears the picked title and resets the right side to the same empty state as
        // ChangeChoiseTitle's null branch.
        SingleInstance<TitleDataManager>.instance.choiseTitle = null;
        for (int i = 0; i < choiseAttribute.Length; i++)
        {
            choiseAttribute[i].gameObject.SetActive(false);
        }
        UpBtn.gameObject.SetActive(false);
        choiseImage.gameObject.SetActive(false);
        choiseBottomText.gameObject.SetActive(true);
        choiseGain.gameObject.SetActive(false);
        NoHave.gameObject.SetActive(false);
    }
    private static XLua.DelegateBridge __Hotfix0_InitRightContent;

    /// <summary>
    /// 改变当前佩戴的称号信息
    /// </summary>
    public void ChangeWearTitle()
    {
        if (__Hotfix0_ChangeWearTitle != null)
        {
            __Hotfix0_ChangeWearTitle.__Gen_Delegate_Imp16(this);
            return;
        }
        // All attribute slots are hidden first, so slots left over from a previous title do not
        // stay visible.
        for (int i = 0; i < currentAttribute.Length; i++)
        {
            currentAttribute[i].gameObject.SetActive(false);
        }
        // With a worn title, the remove button, icon and gain image are shown. Without one, only
        // the placeholder text is shown.
        if (SingleInstance<TitleDataManager>.instance.wearTitle != null)
        {
            DownBtn.gameObject.SetActive(true);
            currentImage.gameObject.SetActive(true);
            currentBottomText.gameObject.SetActive(false);
            currentGain.gameObject.SetActive(true);
            currentGainCondition.text = SingleInstance<TitleDataManager>.instance.wearTitle.GetConditions;
            currentImage.texture = library.CreateImage(SingleInstance<TitleDataManager>.instance.wearTitle.IconIndex, ImageType.Image).Image;
            currentImage.SetNativeSize();
            // Attribute is split on ';' with one Text per part, so "A;B" fills slots 0 and 1. It
            // needs no more parts than currentAttribute has slots.
            string[] attribute = SingleInstance<TitleDataManager>.instance.wearTitle.Attribute.Split(";");
            for (int i = 0; i < attribute.Length; i++)
            {
                currentAttribute[i].text = attribute[i];
                currentAttribute[i].gameObject.SetActive(true);
            }
        }
        else
        {
            DownBtn.gameObject.SetActive(false);
            currentImage.gameObject.SetActive(false);
            currentBottomText.gameObject.SetActive(true);
            currentGain.gameObject.SetActive(false);
        }
    }
    private static XLua.DelegateBridge __Hotfix0_ChangeWearTitle;

    /// <summary>
    /// 改变判断称号信息
    /// </summary>
    public void ChangeChoiseTitle()
    {
        if (__Hotfix0_ChangeChoiseTitle != null)
        {
            __Hotfix0_ChangeChoiseTitle.__Gen_Delegate_Imp16(this);
            return;
        }
        for (int i = 0; i < choiseAttribute.Length; i++)
        {
            choiseAttribute[i].gameObject.SetActive(false);
        }
        // With no picked title, the right side returns to its empty state and the method stops.
        if (SingleInstance<TitleDataManager>.instance.choiseTitle == null)
        {
            UpBtn.gameObject.SetActive(false);
            choiseImage.gameObject.SetActive(false);
            choiseBottomText.gameObject.SetActive(true);
            choiseGain.gameObject.SetActive(false);
            NoHave.gameObject.SetActive(false);
            return;
        }
        choiseImage.gameObject.SetActive(true);
        choiseBottomText.gameObject.SetActive(false);
        choiseGain.gameObject.SetActive(true);
        // Unowned titles show the NoHave marker and hide the wear button, while owned ones show
        // the button. Any other State leaves both as they were set earlier.
        if (SingleInstance<TitleDataManager>.instance.choiseTitle.State == TitleData.TitleState.NoHave)
        {
            NoHave.gameObject.SetActive(true);
            UpBtn.gameObject.SetActive(false);
        }
        else if (SingleInstance<TitleDataManager>.instance.choiseTitle.State == TitleData.TitleState.Have)
        {
            NoHave.gameObject.SetActive(false);
            UpBtn.gameObject.SetActive(true);
        }
        // A title that is already worn hides the wear button, whatever its State.
        if(SingleInstance<TitleDataManager>.instance.choiseTitle.Wear== TitleData.TitleState.Have)
        {
            UpBtn.gameObject.SetActive(false);
        }
        choiseGainCondition.text = SingleInstance<TitleDataManager>.instance.choiseTitle.GetConditions;
        choiseImage.texture = library.CreateImage(SingleInstance<TitleDataManager>.instance.choiseTitle.IconIndex, ImageType.Image).Image;
        choiseImage.SetNativeSize();
        // Uses the same ';' split as the worn side, bounded by the length of choiseAttribute.
        string[] attribute = SingleInstance<TitleDataManager>.instance.choiseTitle.Attribute.Split(";");
        for (int i = 0; i < attribute.Length; i++)
        {
            choiseAttribute[i].text = attribute[i];
            choiseAttribute[i].gameObject.SetActive(true);
        }
    }
    private static XLua.DelegateBridge __Hotfix0_ChangeChoiseTitle;

    /// <summary>
    /// 创建称号类型按钮
    /// </summary>
    private void CreateTitleType()
    {
        if (__Hotfix0_CreateTitleType != null)
        {
            __Hotfix0_CreateTitleType.__Gen_Delegate_Imp16(this);
            return;
        }
        // Type order follows the dictionary's key enumeration, which sets the header order in the
        // column.
        List<int> titleTypes = new List<int>();
        foreach(var key in SingleInstance<TitleDataManager>.instance.titleDatas.Keys)
        {
            titleTypes.Add(key);
        }
        // The loop below indexes both lists up to the type count, so Constitute must leave at
        // least that many items in each.
        Helpers.Constitute<TitleTypeItem>(ref titleTypeItems, titleTypes.Count, false);
        Helpers.Constitute<TitleContentItem>(ref titleContents, titleTypes.Count, false);
        for (int i=0;i< titleTypes.Count; i++)
        {
            titleTypeItems[i].SetData(titleTypes[i], titleContents[i]);
            // Placing each content list right after its header makes it open directly beneath that
            // header.
            titleContents[i].transform.SetSiblingIndex(titleTypeItems[i].transform.GetSiblingIndex() + 1);
            titleContents[i].CreateTitleChoise(titleTypes[i]);
        }
    }
    private static XLua.DelegateBridge __Hotfix0_CreateTitleType;

    public void ChangeLeftContent(TitleContentItem item)
    {
        if (__Hotfix0_ChangeLeftContent != null)
        {
            __Hotfix0_ChangeLeftContent.__Gen_Delegate_Imp20(this, item);
            return;
        }
        // Uses the same base formula as Init. When the item is open, its contentY plus 10 is
        // added, so a base of 148 with contentY 200 gives 358.
        int height = 36 * titleTypeCount + 10 * (titleTypeCount - 1) + 20;
        if (item.gameObject.activeSelf)
        {
            LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, height + item.contentY + 10f);
        }
        else
        {
            LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, height);
        }
    }
    private static XLua.DelegateBridge __Hotfix0_ChangeLeftContent;

    /// <summary>
    /// 返回按钮响应
    /// </summary>
    public void DownBtnClick()
    {
        if (__Hotfix0_DownBtnClick != null)
        {
            __Hotfix0_DownBtnClick.__Gen_Delegate_Imp16(this);
            return;
        }
        // Sends a request only when a title is worn. ID 0 is the value that
        // TitleDataManager.GetWearTitle treats as no title.
        if (SingleInstance<TitleDataManager>.instance.wearTitle != null)
        {
            CEnvir.Enqueue(new ChangeTitle() { TitleID = 0 });
        }
    }
    private static XLua.DelegateBridge __Hotfix0_DownBtnClick;

    /// <summary>
    /// 使用称号
    /// </summary>
    public void UpBtnClick()
    {
        if (__Hotfix0_UpBtnClick != null)
        {
            __Hotfix0_UpBtnClick.__Gen_Delegate_Imp16(this);
            return;
        }
        // Only the request is queued here, and no local title state changes.
        if (SingleInstance<TitleDataManager>.instance.choiseTitle != null)
        {
            CEnvir.Enqueue(new ChangeTitle() { TitleID = SingleInstance<TitleDataManager>.instance.choiseTitle.ID });
        }
    }
    private static XLua.DelegateBridge __Hotfix0_UpBtnClick;
}
