/*
 * Builds one type's column of dungeon buttons from DungeonManager data and sizes the column to fit
 * them.
 */
using Client.Envir;
using Library;
using Library.SystemModels;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;

//副本内容表
public class DungeonContentItem : MonoBehaviour
{
    //内容表
    public RectTransform rectTransform;
    //副本活动
    public List<DungeonButtonItem> DungeonButtonItems = new List<DungeonButtonItem>();
    //生成副本内容选择按钮
    public void SetData(int Type)
    {

        var list = SingleInstance.SingleInstance<DungeonManager>.instance.DungeonData[Type];
        Helpers.Constitute(ref DungeonButtonItems, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            DungeonButtonItems[i].SetData(list[i]);
        }
        int ball = list.Count;
        // The height is 30 per button, 10 between buttons and 20 extra, so three dungeons give 90
        // + 20 + 20 = 130, and the width is fixed at 120.
        rectTransform.sizeDelta = new Vector2(120, 30 * ball + 10 * (ball - 1) + 20);
    }
}
