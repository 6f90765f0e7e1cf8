/*
 * Fills a horizontally scrolling list of flower-shop offers from a SelectFloristList packet and
 * refreshes a countdown every frame. Init sizes the pool of reward cells to the packet's entry
 * count, widens the content area to fit and shows the user's gold bar count. It then hands each
 * entry to its FloristListReward. Update also clears Game.MouseItem when a touch begins.
 */
using Client.Envir;
using static Client.Scenes.GameScene;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloristList : MonoBehaviour
{
    public Text CountDown;
    public Text Title;

    public Text PriceNum;

    private long Num;

    public List<FloristListReward> floristListRewards = new List<FloristListReward>();

    public RectTransform Content;

    private void Awake()
    {

    }

    public void Init(Library.Network.ServerPackets.SelectFloristList p)
    {
        Title.text = p.Title;
        Helpers.Constitute(ref floristListRewards, p.FloristList.Count, true);
        // Each offer cell is 110 units wide, so 4 cells give a content width of 440. The height is
        // left as it was.
        Content.sizeDelta = new Vector2(110 * floristListRewards.Count, Content.sizeDelta.y);
        PriceNum.text = string.Format("金条数量：{0}", Game.User.GoldBar);
        for (int index = 0; index < p.FloristList.Count; index++)
        {
            // Entries are matched to cells by index, in packet order.
            floristListRewards[index].SetData(p.FloristList[index]);
        }
    }

    void Update()
    {
        // The time left until endTime is truncated to whole seconds, so 90.7 s shows as 90. After
        // endTime the value becomes negative.
        CountDown.text = Game.UIFlowerListBox.FlowerList.FlowList.TimeToChineseString((int)(Game.UIFlowerListBox.FlowerList.FlowList.endTime - CEnvir.Now).TotalSeconds);
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (Game.MouseItem != null)
                {
                    Game.MouseItem = null;
                }
            }
        }
    }
}
