/*
 * Singleton for the daily recharge gift bags. Init clears the stored list, wraps each incoming
 * entry in order, and then triggers the welfare panel's DailyRecharge view to rebuild from it.
 */
using static Client.Scenes.GameScene;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;

public class DailyRechargeManager : SingleInstance<DailyRechargeManager>
{
    public List<DailyRechargeData> DailyRechargesData => _DailyRechargesData;

    private List<DailyRechargeData> _DailyRechargesData = new List<DailyRechargeData>();

    public void Init(List<ClientEveryDayGiftBag> data)
    {
        _DailyRechargesData.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            _DailyRechargesData.Add(new DailyRechargeData(data[i]));
        }
        // Runs after the list is filled, since dailyRechargeInit reads DailyRechargesData.
        Game.OnlineRewardsBox.WelfareActivities.DailyRecharge.dailyRechargeInit();
    }
}
