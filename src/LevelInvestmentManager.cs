/*
 * Process-wide holder of the investment tiers. Init replaces the whole list with the server's
 * entries and immediately redraws the panel, so it needs the game scene and its rewards box to
 * exist.
 */
using System.Collections.Generic;
using Library.SystemModels;
using Client.Scenes;
using Client.Scenes.Views;

public class LevelInvestmentManager : SingleInstance.SingleInstance<LevelInvestmentManager>
{
    private List<LevelInvestmentData> _levelInvestmentDatas;
    public List<LevelInvestmentData> levelInvestmentDatas => _levelInvestmentDatas;
    
    public LevelInvestmentManager()
    {
        _levelInvestmentDatas = new List<LevelInvestmentData>();
    }

    public void Init(List<ClientInvestmentInfo> info)
    {
        // Clearing first means tiers missing from a new server list do not linger from the
        // previous one.
        _levelInvestmentDatas.Clear();
        for (int i = 0; i < info.Count; i++)
        {
            _levelInvestmentDatas.Add(new LevelInvestmentData(info[i]));
        }
        GameScene.Game.OnlineRewardsBox.WelfareActivities.LevelInvestment.LevelInvestmentInit();
    }
}
