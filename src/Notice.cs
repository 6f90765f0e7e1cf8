/*
 * Login-scene notice board. InitNotice pulls the notices from NoticeDataManager, fills one pooled
 * title button per notice, sizes the title list and shows the first notice. A title click then
 * dims every button with ChangeBtnSprite, highlights the clicked one, sets currentData and calls
 * ChoiceNotice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    // Item
    public RectTransform NoticeTitleContent;
    public RectTransform NoticeContentContent;

    public List<NoticeTitleItem> noticeTitleItems = new List<NoticeTitleItem>();
    [HideInInspector]
    public Sprite liangSprite;
    [HideInInspector]
    public Sprite anSptite;
    public Text LongTitle;
    public Text NoticeContent;
    public NoticeData currentData;

    void Awake()
    {
        // Loads the highlighted and normal title sprites once, for InitNotice and the title
        // buttons.
        liangSprite = Resources.Load<Sprite>("UI/background/ui_quliang");
        anSptite = Resources.Load<Sprite>("UI/background/ui_quan");
    }
    public void InitNotice()
    {
        var noticeData = NoticeDataManager.instance.Notices;

        Helpers.Constitute(ref noticeTitleItems, noticeData.Count, true);
        // Items are filled in dictionary enumeration order, so item 0 matches the entry that
        // First() returns below.
        int index = 0;
        foreach (var data in noticeData)
        {
            if (index < noticeTitleItems.Count)
                noticeTitleItems[index].Init(data.Key, data.Value);
            ++index;
        }
        int count = noticeTitleItems.Count;
        // Height is 32 per title, 16 per gap and 24 of padding; for example, 3 titles give 96 + 32
        // + 24 = 152.
        NoticeTitleContent.sizeDelta = new UnityEngine.Vector2(NoticeTitleContent.sizeDelta.x, 32 * count + 16 * (count - 1) + 24);

        if (noticeData.Count > 0 && noticeTitleItems.Count > 0)
        {
            currentData = noticeData.First().Value;
            noticeTitleItems[0].myImage.sprite = liangSprite;
            ChoiceNotice();
        }
        else
        {
            LongTitle.text = "暂无公告";
            NoticeContent.text = "";
            noticeTitleItems[0].gameObject.SetActive(false);
        }
    }

    //初始化按钮状态
    public void ChangeBtnSprite()
    {
        for (int i = 0; i < noticeTitleItems.Count; i++)
        {
            noticeTitleItems[i].myImage.sprite = anSptite;
        }
    }
    /// <summary>
    /// Needs currentData to be set. The content area grows to the text's preferred height plus 12.
    /// </summary>
    public void ChoiceNotice()
    {
        LongTitle.text = currentData.LongTitle;
        NoticeContent.text = currentData.Content;
        NoticeContentContent.sizeDelta = new Vector2(NoticeContentContent.sizeDelta.x, NoticeContent.preferredHeight + 12);
    }
}
