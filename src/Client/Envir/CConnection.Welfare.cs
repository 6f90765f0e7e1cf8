// Part of the game-gate connection: the welfare window's packets (online rewards, redeem codes, daily sign-in, recharge ranking).
using Client.Controls;
using Client.Models;
using Client.Scenes;
using SingleInstance;
using UnityEngine;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // A new game connection starts with no online rewards of an earlier session: the gate sends this one's.
        private readonly bool welfareCleared = ClearWelfare();

        private static bool ClearWelfare()
        {
            SingleInstance<OnlineRewardsManager>.instance.Init(new System.Collections.Generic.List<Library.SystemModels.OnlineRewardsInfo>());
            return true;
        }

        // The reward list comes after the window was built, so its nodes are built again from it (from the row prefab
        // when there is none yet: a row without data would break the top bar's countdown).
        public void Process(S.OnlineRewardsList p)
        {
            SingleInstance<OnlineRewardsManager>.instance.Init(p.Infos);
            OnlineRewards rewards = GameScene.Game?.OnlineRewardsBox?.OnlineRewards;
            if (rewards == null) return;
            if (rewards.onlinenodes.Count == 0)
            {
                GameObject row = Object.Instantiate(Resources.Load<GameObject>("Prefabs/OnlineRewardsNode"));
                row.transform.SetParent(rewards.OnlineContent, false);
                rewards.onlinenodes.Add(row.GetComponent<OnlineRewardsNode>());
            }
            rewards.OnlineInit();
        }

        // The time online so far (the manager's Seconds, which the countdowns rest on) comes with each state.
        public void Process(S.OnlineRewardsState p)
        {
            SingleInstance<OnlineRewardsManager>.instance.Seconds = p.Seconds;
            GameScene.Game?.OnlineRewardsBox?.OnlineRewards?.ChangeNodes(p.Infos);
        }

        public void Process(S.OnlineRewardReceived p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            GameScene.Game?.OnlineRewardsBox?.OnlineRewards?.Change(p.Index);
        }

        public void Process(S.DailySigninInfo p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (GameScene.Game?.DailyAttendanceBox?.DailyAttendance != null)
                SingleInstance<DailyAttendanceManager>.instance.Init(p.Infos, p.DailyDay, p.DailyDayCount, p.IsSign);
        }

        public void Process(S.RankingActivity p)
        {
            RechargeRankingDialog box = GameScene.Game?.RechargeRankingBox;
            if (box == null) return;
            box.Visible = true;
            box.rechargeRanking.InitReward(p);
        }

        public void Process(S.RankingTop p)
        {
            GameScene.Game?.RechargeRankingBox?.rechargeRanking.InitRank(p);
        }

        public void Process(S.GiftBuilderResult p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (p.Success && GameScene.Game?.OnlineRewardsBox?.WelfareActivities != null)
                GameScene.Game.OnlineRewardsBox.WelfareActivities.ExchangeCode.WXExchangeInput.text = string.Empty;
            DXMessageBox.Show(p.Message, "奖励兑换", DialogAction.None);
        }

        public void Process(S.EveryDayGiftBagList p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (GameScene.Game?.OnlineRewardsBox?.WelfareActivities != null) SingleInstance<DailyRechargeManager>.instance.Init(p.Infos);
        }

        public void Process(S.EveryGiftList p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (GameScene.Game?.OnlineRewardsBox?.WelfareActivities != null) DailyPicksManager.instance.Init(p.Infos);
        }

        // The card prices ("item,count") come with the cards; the days left go to the tab before it is built again.
        public void Process(S.PrivilegeInfo p)
        {
            foreach (Library.ItemActivyInfo price in p.Prices)
            {
                Library.Globals.itemActivyInfosList.RemoveAll(a => a.Type == price.Type);
                Library.Globals.itemActivyInfosList.Add(price);
            }
            MonthlyCard card = GameScene.Game?.OnlineRewardsBox?.WelfareActivities?.MonthlyCard;
            if (card == null) return;
            card.ChangeBuy(p.SilverCardDays, p.GoldCardDays, p.SilverCardDays > 0, p.GoldCardDays > 0);
            MonthlyCardManager.instance.Init(p.Infos);
        }

        public void Process(S.GemGiftList p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            if (GameScene.Game?.OnlineRewardsBox?.WelfareActivities != null) SingleInstance<GemSpecialManager>.instance.Init(p.Infos);
        }

        public void Process(S.InvestmentInfo p)
        {
            if (MapObject.User != null) MapObject.User.Gold = p.Gold;
            Library.Globals.itemActivyInfosList.RemoveAll(a => a.Type == p.Price.Type);
            Library.Globals.itemActivyInfosList.Add(p.Price);
            LevelInvestment investment = GameScene.Game?.OnlineRewardsBox?.WelfareActivities?.LevelInvestment;
            if (investment == null) return;
            investment.IsGetInvestment = p.Bought;
            LevelInvestmentManager.instance.Init(p.Infos);
        }

        // The red envelopes and withdrawals, sent on entry and after each request; the gate's answer to a request shows as a message.
        public void Process(S.RedEnvelopeInfo p)
        {
            if (GameScene.Game?.RedEnvelopesBox == null) return;
            RedEnvelopeWithdrawalManager.instance.Init(p.Data);
            if (!string.IsNullOrEmpty(p.Message)) DXMessageBox.Show(p.Message, "红包");
        }
    }
}
