/*
 * Singleton that holds the current daily-picks list. Init replaces the whole list with wrappers of
 * the given gift bags in their original order, then asks the welfare panel's DailyPicks view to
 * rebuild.
 */
using static Client.Scenes.GameScene;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;

public class DailyPicksManager : SingleInstance<DailyPicksManager>
{
    public List<DailyPicksData> DailyPicksList => _DailyPickList;

    private List<DailyPicksData> _DailyPickList = new List<DailyPicksData>();

    public void Init(List<ClientGiftBag> infos)
    {
        _DailyPickList.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            _DailyPickList.Add(new DailyPicksData(infos[i]));
        }
        // Called only after the list is refilled, so the view reads the new entries.
        Game.OnlineRewardsBox.WelfareActivities.DailyPicks.DailyPicksInit();
    }
}
