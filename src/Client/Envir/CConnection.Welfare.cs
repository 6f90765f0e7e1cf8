// Part of the game-gate connection: the welfare window's packets (online rewards, redeem codes).
using Client.Controls;
using Client.Models;
using Client.Scenes;
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // The reward list comes after the window was built, so its nodes are built again from it.
        public void Process(S.OnlineRewardsList p)
        {
            SingleInstance<OnlineRewardsManager>.instance.Init(p.Infos);
            GameScene.Game?.OnlineRewardsBox?.OnlineRewards?.OnlineInit();
        }

        public void Process(S.OnlineRewardsState p)
        {
            GameScene.Game?.OnlineRewardsBox?.OnlineRewards?.ChangeNodes(p.Infos);
        }

        public void Process(S.OnlineRewardReceived p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            GameScene.Game?.OnlineRewardsBox?.OnlineRewards?.Change(p.Index);
        }

        public void Process(S.GiftBuilderResult p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (p.Success && GameScene.Game?.OnlineRewardsBox?.WelfareActivities != null)
                GameScene.Game.OnlineRewardsBox.WelfareActivities.ExchangeCode.WXExchangeInput.text = string.Empty;
            DXMessageBox.Show(p.Message, "奖励兑换", DialogAction.None);
        }
    }
}
