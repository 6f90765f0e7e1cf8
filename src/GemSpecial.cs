/*
 * Builds the gem gift list panel. GemSpecialInit pairs one GemSpecialNode with each entry the
 * manager holds, sizes the scroll content to fit, and hands each node its data. Update clears the
 * held mouse item whenever a new touch begins.
 */
using System.Collections.Generic;
using Client.Scenes;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Envir;
using Library;

public class GemSpecial : MonoBehaviour
{
    public List<GemSpecialNode> GemSpecialNodes = new List<GemSpecialNode>();


    public void GemSpecialInit()
    {

        Helpers.Constitute(ref GemSpecialNodes, SingleInstance<GemSpecialManager>.instance.GemSpecialDataList.Count);

        // Each row is 100 units tall, plus 20 units of padding, so three entries give a content
        // height of 320. The width is kept.
        GameScene.Game.OnlineRewardsBox.WelfareActivities.GemSpecialContent.sizeDelta = new Vector2(GameScene.Game.OnlineRewardsBox.WelfareActivities.GemSpecialContent.sizeDelta.x, GemSpecialNodes.Count * 100 + 20);
        for (var i = 0; i < SingleInstance<GemSpecialManager>.instance.GemSpecialDataList.Count; i++)
        {
            // Constitute was given the same count above, so every index in this loop has a node.
            GemSpecialNodes[i].SetData(SingleInstance<GemSpecialManager>.instance.GemSpecialDataList[i]);
        }
    }

	public void OnPointerMove(PointerEventData eventData)
    {
       
    }


    
    private void Update()
    {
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
