/*
 * Keeps the gift bag entries and rebuilds the panel from them.
 */
using System.Collections.Generic;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using SingleInstance;

public class GemSpecialManager : SingleInstance<GemSpecialManager>
{
    private List<GemSpecialData> _GemSpecialData;
    public List<GemSpecialData> GemSpecialDataList => _GemSpecialData;
    
    public GemSpecialManager()
    {
        _GemSpecialData = new List<GemSpecialData>();
    }

    public void Init(List<ClientGiftBag> infos)
    {
        // Clearing first means each Init replaces the list instead of adding to it. GemSpecialInit
        // must run after the loop because it reads this list. An empty input leaves a panel with
        // no rows.
        _GemSpecialData.Clear();

        foreach (var info in infos)
        {
            _GemSpecialData.Add(new GemSpecialData(info));
        }

        GameScene.Game.OnlineRewardsBox.WelfareActivities.GemSpecial.GemSpecialInit();
    }
}
