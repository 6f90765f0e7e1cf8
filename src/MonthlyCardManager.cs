/*
 * Singleton that holds the current week-card and month-card data and pushes it into the
 * MonthlyCard panel. Init rebuilds both cards from the server list and then refreshes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SingleInstance;
using Library.SystemModels;

public class MonthlyCardManager : SingleInstance<MonthlyCardManager>
{
    /// <summary>
    /// Both cards start as empty data, so the properties are not null before Init runs.
    /// </summary>
    public MonthlyCardManager()
    {
        _MonthlyCardData = new MonthlyCardData();
        _WeekCardData = new MonthlyCardData();
    }
    /// <summary>
    /// Each call resets both cards, so a card missing from infos goes back to empty data. If a type
    /// appears twice, the later entry wins. WeekInit or MonthInit runs only when the stored Type
    /// matches that card type.
    /// </summary>
    public void Init(List<ClientPrivilegeInfo> infos)
    {
        _MonthlyCardData = new MonthlyCardData();
        _WeekCardData = new MonthlyCardData();
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i].Type == (int)MonthlyCardType.BUYCREDITCARDW)
            {
                _WeekCardData = new MonthlyCardData(infos[i]);
            }
            else if (infos[i].Type == (int)MonthlyCardType.BUYCREDITCARDY)
            {
                _MonthlyCardData = new MonthlyCardData(infos[i]);
            }
        }

        if (_WeekCardData.Type == (int)MonthlyCardType.BUYCREDITCARDW)
            Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.MonthlyCard.WeekInit();
        if (_MonthlyCardData.Type == (int)MonthlyCardType.BUYCREDITCARDY)
            Client.Scenes.GameScene.Game.OnlineRewardsBox.WelfareActivities.MonthlyCard.MonthInit();
    }

    private MonthlyCardData _MonthlyCardData;
    public MonthlyCardData MonthlyCardData { get { return _MonthlyCardData; } }
    private MonthlyCardData _WeekCardData;
    public MonthlyCardData WeekCardData { get { return _WeekCardData; } }
}
