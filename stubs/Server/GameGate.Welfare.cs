// Part of the server stand-in: the game gate's welfare state (online-time rewards, redeem codes).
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
    }

    public sealed partial class GateConnection
    {
        public DateTime OnlineSince;
        public readonly HashSet<int> OnlineClaimed = new HashSet<int>();
        private SelectInfo welfareCharacter;

        // Welfare state starts with the character's first welfare request in this session.
        private bool Welfare()
        {
            if (Character == null) return false;
            if (welfareCharacter == Character) return true;
            welfareCharacter = Character;
            OnlineSince = Time.Now;
            OnlineClaimed.Clear();
            Enqueue(new S.OnlineRewardsList { Infos = Gate.OnlineRewards.Select(r => new OnlineRewardsInfo { Id = r.Id, minute = r.minute, ItemsId = r.ItemsId, Type = OnlineState(r) }).ToList() });
            return true;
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
            Enqueue(new S.OnlineRewardsState { Infos = Gate.OnlineRewards.Select(r => new ClientOnlineRewardsInfo { Id = r.Id, minute = r.minute, ItemsId = r.ItemsId, Type = OnlineState(r) }).ToList() });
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
