// Part of the server stand-in: the game gate's welfare state (online-time rewards, redeem codes, daily sign-in, recharge ranking).
using System;
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        // Online-time rewards: minutes online, then the items as "item,count;item,count" (item 1 is gold).
        public readonly List<OnlineRewardsInfo> OnlineRewards = new List<OnlineRewardsInfo>
        {
            new OnlineRewardsInfo { Id = 1, minute = 0, ItemsId = "1,1000" },
            new OnlineRewardsInfo { Id = 2, minute = 5, ItemsId = "2,5" },
            new OnlineRewardsInfo { Id = 3, minute = 30, ItemsId = "1,5000;2,10" },
        };
        // Redeem codes and the gold each gives; each character may use a code once.
        public readonly Dictionary<string, long> RedeemCodes = new Dictionary<string, long> { { "XINSHOU666", 2000 }, { "HUANYING888", 5000 } };
        public readonly HashSet<string> UsedCodes = new HashSet<string>();
        // Daily sign-in: the gold for the n-th day signed this month, and the potions for signing on n days in all.
        public const long SigninGoldPerDay = 100;
        public static readonly int[] SigninTotals = { 3, 7 };
        // Recharge ranking of this week: yuan recharged by character (paid orders only; the billing stand-in pays none),
        // the least that ranks, and the gold for ranks 1, 2, 3 and 4-10 (item "index-count" lists, item 1 is gold).
        public readonly Dictionary<string, int> Recharged = new Dictionary<string, int>();
        public const int RankingCondition = 100;
        public static readonly long[] RankingGold = { 50000, 30000, 20000, 10000 };
        public readonly HashSet<string> RankingClaimed = new HashSet<string>();

        public List<KeyValuePair<string, int>> Ranking()
        {
            return Recharged.Where(r => r.Value >= RankingCondition).OrderByDescending(r => r.Value).Take(10).ToList();
        }
    }

    public sealed partial class GateConnection
    {
        public DateTime OnlineSince;
        public readonly HashSet<int> OnlineClaimed = new HashSet<int>();
        private SelectInfo welfareCharacter;

        // Welfare state starts when the character enters (or, until the entry calls this, with its first welfare request).
        private bool Welfare()
        {
            if (Character == null) return false;
            if (welfareCharacter != Character) EnterWelfare();
            return true;
        }

        public void EnterWelfare()
        {
            welfareCharacter = Character;
            OnlineSince = Time.Now;
            OnlineClaimed.Clear();
            Enqueue(new S.OnlineRewardsList { Infos = Gate.OnlineRewards.Select(r => new OnlineRewardsInfo { Id = r.Id, minute = r.minute, ItemsId = r.ItemsId, Type = OnlineState(r) }).ToList() });
        }

        // 1 = received, 2 = due, 0 = still counting.
        private int OnlineState(OnlineRewardsInfo r)
        {
            if (OnlineClaimed.Contains(r.Id)) return 1;
            return (Time.Now - OnlineSince).TotalMinutes >= r.minute ? 2 : 0;
        }

        public void Process(C.GetOnlineId p)
        {
            if (!Welfare()) return;
            Enqueue(new S.OnlineRewardsState { Seconds = (long)(Time.Now - OnlineSince).TotalSeconds, Infos = Gate.OnlineRewards.Select(r => new ClientOnlineRewardsInfo { Id = r.Id, minute = r.minute, ItemsId = r.ItemsId, Type = OnlineState(r) }).ToList() });
        }

        // A reward not yet due, or already received, is refused: nothing is given.
        public void Process(C.GetOnlineReward p)
        {
            if (!Welfare()) return;
            OnlineRewardsInfo reward = Gate.OnlineRewards.FirstOrDefault(r => r.Id == p.onlineId);
            if (reward == null || OnlineState(reward) != 2) return;
            OnlineClaimed.Add(reward.Id);
            Gold += RewardGold(reward.ItemsId);
            Server.Log(Character.CharacterName + " receives online reward " + reward.Id);
            Enqueue(new S.OnlineRewardReceived { Index = reward.Id, Gold = Gold });
        }

        private static long RewardGold(string items)
        {
            return items.Split(';').Select(i => i.Split(',')).Where(i => i[0] == "1").Sum(i => long.Parse(i[1]));
        }

        // The days signed this month; signing twice on one day is refused.
        public readonly List<DateTime> SignedDays = new List<DateTime>();

        private void SendSignin()
        {
            DateTime today = Time.Now.Date;
            int signed = SignedDays.Count(d => d.Year == today.Year && d.Month == today.Month);
            S.DailySigninInfo info = new S.DailySigninInfo { DailyDay = signed, DailyDayCount = DateTime.DaysInMonth(today.Year, today.Month), IsSign = SignedDays.Contains(today), Gold = Gold };
            for (int day = 1; day <= 7; day++)
                info.Infos.Add(new ClientDailySignin { Id = day, Day = day, ItemId = "1," + GameGate.SigninGoldPerDay * day, IsSign = day <= signed });
            foreach (int total in GameGate.SigninTotals)
                info.Infos.Add(new ClientDailySignin { Id = 100 + total, AccumulativeDay = total, ItemId = "2,5", IsSign = signed >= total, Multiple = signed >= total ? 2 : 1 });
            Enqueue(info);
        }

        public void Process(C.GetDailySignin p)
        {
            if (Welfare()) SendSignin();
        }

        public void Process(C.GetSignIn p)
        {
            if (!Welfare()) return;
            DateTime today = Time.Now.Date;
            if (!SignedDays.Contains(today))
            {
                SignedDays.Add(today);
                Gold += GameGate.SigninGoldPerDay * SignedDays.Count(d => d.Year == today.Year && d.Month == today.Month);
                Server.Log(Character.CharacterName + " signs in for the day");
            }
            SendSignin();
        }

        // The prize group (1-4) that the character's rank gives, or 0.
        private int RankingGroup()
        {
            int rank = Gate.Ranking().FindIndex(r => r.Key == Character.CharacterName) + 1;
            return rank <= 0 ? 0 : Math.Min(rank, 4);
        }

        private void SendRankingTop()
        {
            int group = RankingGroup();
            bool claimed = Gate.RankingClaimed.Contains(Character.CharacterName);
            Gate.Recharged.TryGetValue(Character.CharacterName, out int money);
            Enqueue(new S.RankingTop
            {
                money = money, condition = GameGate.RankingCondition,
                btnStatus = string.Join(",", Enumerable.Range(1, 4).Select(g => g != group ? "0" : claimed ? "2" : "1")),
                RankTopList = Gate.Ranking().Select((r, i) => RankInfo(i + 1, r.Key)).ToList(),
            });
        }

        private ClientActiveRankInfo RankInfo(int rank, string name)
        {
            SelectInfo info = Gate.Select.Characters.Values.SelectMany(l => l).FirstOrDefault(c => c.CharacterName == name);
            return new ClientActiveRankInfo { RankTop = rank, CharacterName = name, Class = info?.Class ?? MirClass.Warrior, Level = info?.Level ?? 1 };
        }

        public void Process(C.ClickRankingActivity p)
        {
            if (!Welfare()) return;
            DateTime monday = Time.Now.Date.AddDays(-(((int)Time.Now.DayOfWeek + 6) % 7));
            Enqueue(new S.RankingActivity
            {
                IsCurrentWeek = true,
                ClientRanking = new S.ClientRanking
                {
                    Index = 1, startTime = monday, endTime = monday.AddDays(7), Description = "本周充值排名前十的玩家可领取奖励.",
                    FirstRewards = new List<string> { "1-" + GameGate.RankingGold[0] }, SecondRewards = new List<string> { "1-" + GameGate.RankingGold[1] },
                    ThirdRewards = new List<string> { "1-" + GameGate.RankingGold[2] }, FourthRewards = new List<string> { "1-" + GameGate.RankingGold[3] },
                },
            });
            SendRankingTop();
        }

        // Only the prize of the character's own rank, once.
        public void Process(C.GetReward p)
        {
            if (!Welfare()) return;
            int group = RankingGroup();
            if (group == 0 || p.select != group || !Gate.RankingClaimed.Add(Character.CharacterName)) return;
            Gold += GameGate.RankingGold[group - 1];
            SendRankingTop();
        }

        public void Process(C.GetGiftBuilder p)
        {
            if (!Welfare()) return;
            string code = (p.code ?? string.Empty).Trim().ToUpperInvariant();
            string key = Character.CharacterName + "|" + code;
            if (!Gate.RedeemCodes.TryGetValue(code, out long gold))
                Enqueue(new S.GiftBuilderResult { Message = "兑换码无效.", Gold = Gold });
            else if (!Gate.UsedCodes.Add(key))
                Enqueue(new S.GiftBuilderResult { Message = "兑换码已使用.", Gold = Gold });
            else
            {
                Gold += gold;
                Enqueue(new S.GiftBuilderResult { Success = true, Message = string.Format("兑换成功，获得金币{0}.", gold), Gold = Gold });
            }
        }
    }
}
