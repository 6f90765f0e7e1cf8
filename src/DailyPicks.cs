/*
 * Fills the daily-picks list. It calls SetData on one DailyPicksNode per entry in
 * DailyPicksManager.instance.DailyPicksList and sizes the scroll content to fit. A touch that
 * begins anywhere clears GameScene.Game.MouseItem.
 */
using Client;
using Client.Envir;
using Client.Models;
using Library;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Library.Network.ClientPackets;
using DG.Tweening;
using UnityEngine.EventSystems;
using SingleInstance;

public class DailyPicks : MonoBehaviour, IPointerMoveHandler
{
    public List<DailyPicksNode> DailyPicksNodes = new List<DailyPicksNode>();
    public void DailyPicksInit()
    {
        Helpers.Constitute(ref DailyPicksNodes, DailyPicksManager.instance.DailyPicksList.Count);
        // The content height is 100 per node plus 20, and the width is kept; for example, 5 nodes
        // give a height of 520.
        Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.DailyPicksContent.sizeDelta = new Vector2(Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.DailyPicksContent.sizeDelta.x, DailyPicksNodes.Count * 100 + 20);
        for (int i = 0; i < DailyPicksManager.instance.DailyPicksList.Count; i++)
        {
            DailyPicksNodes[i].SetData(DailyPicksManager.instance.DailyPicksList[i]);
        }
    }
    public void OnPointerMove(PointerEventData eventData)
    {

    }
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // Only the first touch is checked, and the held item is cleared as soon as that touch
            // begins.
            if (touch.phase == TouchPhase.Began && Client.Scenes.GameScene.Game.MouseItem != null)
            {
                Client.Scenes.GameScene.Game.MouseItem = null;
            }
        }
    }
}
