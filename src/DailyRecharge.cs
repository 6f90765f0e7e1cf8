/*
 * Container for the daily recharge rows. DailyRechargeManager.Init calls dailyRechargeInit, which
 * sizes the node list to the manager's data, resizes the scroll content to fit, and gives each
 * node the data entry at the same position. Update drops any item held in Game.MouseItem when a
 * touch begins.
 */
using static Client.Scenes.GameScene;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class DailyRecharge : MonoBehaviour, IPointerMoveHandler
{
    public List<DailyRechargeNode> dailyRechargenodes = new List<DailyRechargeNode>();

    public void dailyRechargeInit()
    {
        Helpers.Constitute(ref dailyRechargenodes, SingleInstance<DailyRechargeManager>.instance.DailyRechargesData.Count);
        // The height is 60 per row plus 20, so 4 rows give 260; the width is kept unchanged.
        Game.OnlineRewardsBox.WelfareActivities.DailyRechargeContent.sizeDelta = new Vector2(Game.OnlineRewardsBox.WelfareActivities.DailyRechargeContent.sizeDelta.x, dailyRechargenodes.Count * 60 + 20);
        for (int i = 0; i < SingleInstance<DailyRechargeManager>.instance.DailyRechargesData.Count; i++)
        {
            dailyRechargenodes[i].SetData(SingleInstance<DailyRechargeManager>.instance.DailyRechargesData[i]);
        }
    }

    public void OnPointerMove(PointerEventData eventData)
    {
    }

    void Update()
    {
        // Only the first touch is checked, and only its Began phase clears the held item.
        if (Input.touchCount > 0)
        {
            Touch Touch0 = Input.GetTouch(0);
            if (Touch0.phase == TouchPhase.Began && Game.MouseItem != null)
            {
                Game.MouseItem = null;
            }
        }
    }
}
