/*
 * Builds the panel of title buttons for one title type from the shared manager, hides it, and
 * sizes it to fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;

public class TitleContentItem : MonoBehaviour
{
    [HideInInspector]
    public float contentY;
    public RectTransform rectTransform;
    public List<TitleChoiseItem> titleChoiseItems = new List<TitleChoiseItem>();

    public void CreateTitleChoise(int _type)
    {
        List<TitleData> titles = SingleInstance<TitleDataManager>.instance.titleDatas[_type];
        // Resizes titleChoiseItems to the title count before they are filled in order.
        Helpers.Constitute(ref titleChoiseItems, titles.Count,false);
        for(int i = 0; i < titles.Count; i++)
        {
            titleChoiseItems[i].SetData(titles[i]);
        }

        this.gameObject.SetActive(false);

        int count = titles.Count;
        // 30 per item, 10 between items and 20 padding: 3 titles give 90 + 20 + 20 = 130, and no
        // titles give 10.
        rectTransform.sizeDelta = new Vector2(120, 30 * count + 10 * (count - 1) + 20);
        // Keeps the computed panel height for later reads.
        contentY = rectTransform.sizeDelta.y;
    }
}
