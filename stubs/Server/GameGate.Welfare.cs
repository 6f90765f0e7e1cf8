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

        // Daily recharge tiers (yuan recharged today, items; tier 0 is free) and today's paid recharges by character (none from the stand-in).
        public readonly List<ClientEveryDayGiftBag> DailyRechargeTiers = new List<ClientEveryDayGiftBag>
        {
            new ClientEveryDayGiftBag { Id = 1, Condition = 0, ItemId = "1,500" },
            new ClientEveryDayGiftBag { Id = 2, Condition = 6, ItemId = "1,3000" },
            new ClientEveryDayGiftBag { Id = 3, Condition = 30, ItemId = "1,10000;2,5" },
        };
        public readonly Dictionary<string, int> RechargedToday = new Dictionary<string, int>();
        // Daily gift packs and the week's gem packs: price in bullion, items, limit.
        public readonly List<ClientGiftBag> GiftPacks = new List<ClientGiftBag>
        {
            new ClientGiftBag { index = 1, Name = "每日特惠", ItemId = "1,20000;2,5", Recharge = 6, LimitCount = 1 },
            new ClientGiftBag { index = 2, Name = "超值礼包", ItemId = "1,100000;2,20", Recharge = 30, LimitCount = 2 },
        };
        public readonly List<ClientGiftBag> GemPacks = new List<ClientGiftBag>
        {
            new ClientGiftBag { index = 1, Name = "宝石礼包", ItemId = "1,50000", Recharge = 20, LimitCount = 1 },
            new ClientGiftBag { index = 2, Name = "宝石宝箱", ItemId = "1,200000;2,50", Recharge = 60, LimitCount = 3 },
        };
        // Week and month cards: days, gold bars a day (item 860), the price in bullion (item 858).
        public readonly List<ClientPrivilegeInfo> Cards = new List<ClientPrivilegeInfo>
        {
            new ClientPrivilegeInfo { Id = 1, Type = (int)MonthlyCardType.BUYCREDITCARDW, Condition = 7, ItemId = "860:10", Supplementary = "每日领取金条，回收经验加成5%" },
            new ClientPrivilegeInfo { Id = 2, Type = (int)MonthlyCardType.BUYCREDITCARDY, Condition = 30, ItemId = "860:20", Supplementary = "每日领取金条，回收经验加成10%，自动拾取" },
        };
        public static readonly Dictionary<int, long> CardPrices = new Dictionary<int, long> { { 1, 68 }, { 2, 198 } };

        // Level investment: bought once for bullion (type 3), then gold at each level reached ("item;count").
        public const int InvestmentType = 3;
        public const long InvestmentPrice = 100;
        public readonly List<ClientInvestmentInfo> Investments = new List<ClientInvestmentInfo>
        {
            new ClientInvestmentInfo { Id = 1, Type = InvestmentType, Condition = 1, ItemId = "1;5000" },
            new ClientInvestmentInfo { Id = 2, Type = InvestmentType, Condition = 10, ItemId = "1;20000" },
            new ClientInvestmentInfo { Id = 3, Type = InvestmentType, Condition = 30, ItemId = "1;100000" },
        };

        // Red envelopes: the yuan each gives and what it asks (days online in a row, days online in all, friends invited),
        // the sums one may withdraw, the pool the envelopes come from and the day the activity ends.
        public readonly List<BonusInfo> RedEnvelopes = new List<BonusInfo>
        {
            new BonusInfo { Id = 1, amount = 1, msg = "连续在线1天" },
            new BonusInfo { Id = 2, amount = 2, msg = "累计在线3天" },
            new BonusInfo { Id = 3, amount = 5, msg = "邀请1位好友", bonusType = BonusType.Invitation },
        };
        public static readonly int[] RedEnvelopeNeeds = { 1, 3, 1 };
        public static readonly int[] WithdrawalSums = { 1, 5, 10 };
        public long RedEnvelopePool = 10000;
        public readonly DateTime RedEnvelopesEnd = Time.Now.Date.AddDays(7);

        // The packs and cards show the bullion item's icon (item 858), so the game data lists that item.
        private readonly bool bullionListed = ListBullion();

        private static bool ListBullion()
        {
            lock (LoginWorld.Items)
                if (!LoginWorld.Items.Exists(i => i.Index == 858)) LoginWorld.Items.Add(new ClientItemInfo { Index = 858, ItemName = "元宝", ItemType = ItemType.Nothing, StackSize = int.MaxValue });
            return true;
        }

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

        // On entry the online rewards and the time online so far (as the server's heartbeat sends it), and the red envelopes.
        public void EnterWelfare()
        {
            welfareCharacter = Character;
            OnlineSince = Time.Now;
            OnlineClaimed.Clear();
            Enqueue(new S.OnlineRewardsList { Infos = Gate.OnlineRewards.Select(r => new OnlineRewardsInfo { Id = r.Id, minute = r.minute, ItemsId = r.ItemsId, Type = OnlineState(r) }).ToList() });
            Process(new C.GetOnlineId());
            SendRedEnvelopes();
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

        // The days signed this month (kept for the character); signing twice on one day is refused.
        public List<DateTime> SignedDays => Kept.SignedDays;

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

        // What was claimed or bought today (kept for the character); a new day starts afresh.
        private DateTime welfareDay { get => Kept.WelfareDay; set => Kept.WelfareDay = value; }
        private HashSet<int> dailyRechargeClaimed => Kept.DailyRechargeClaimed;
        private Dictionary<int, int> packsBought => Kept.PacksBought;

        private void NewDay()
        {
            if (welfareDay == Time.Now.Date) return;
            welfareDay = Time.Now.Date;
            dailyRechargeClaimed.Clear();
            packsBought.Clear();
        }

        // 0 = can be claimed, 1 = claimed, 2 = not recharged enough today.
        private int DailyRechargeState(ClientEveryDayGiftBag tier, int money)
        {
            return dailyRechargeClaimed.Contains(tier.Id) ? 1 : money >= tier.Condition ? 0 : 2;
        }

        private void SendDailyRecharge()
        {
            NewDay();
            Gate.RechargedToday.TryGetValue(Character.CharacterName, out int money);
            Enqueue(new S.EveryDayGiftBagList { Gold = Gold, Infos = Gate.DailyRechargeTiers.Select(t => new ClientEveryDayGiftBag
                { Id = t.Id, Condition = t.Condition, ItemId = t.ItemId, state = DailyRechargeState(t, money), Money = Math.Max(0, t.Condition - money) }).ToList() });
        }

        public void Process(C.GetEveryDayGiftBagId p)
        {
            if (Welfare()) SendDailyRecharge();
        }

        public void Process(C.GetEveryDayGiftBagRewark p)
        {
            if (!Welfare()) return;
            NewDay();
            Gate.RechargedToday.TryGetValue(Character.CharacterName, out int money);
            ClientEveryDayGiftBag tier = Gate.DailyRechargeTiers.FirstOrDefault(t => t.Id == p.EveryDayGiftBagId);
            if (tier != null && DailyRechargeState(tier, money) == 0)
            {
                dailyRechargeClaimed.Add(tier.Id);
                Gold += RewardGold(tier.ItemId);
            }
            SendDailyRecharge();
        }

        private List<ClientGiftBag> Packs(List<ClientGiftBag> packs, Dictionary<int, int> bought)
        {
            return packs.Select(g =>
            {
                bought.TryGetValue(g.index, out int count);
                return new ClientGiftBag { index = g.index, Name = g.Name, ItemId = g.ItemId, Recharge = g.Recharge, LimitCount = g.LimitCount, BuyCount = count, IsGet = count >= g.LimitCount };
            }).ToList();
        }

        // A pack costs its price in bullion, within its limit.
        private void BuyPack(List<ClientGiftBag> packs, Dictionary<int, int> bought, int id)
        {
            ClientGiftBag pack = packs.FirstOrDefault(g => g.index == id);
            bought.TryGetValue(id, out int count);
            if (pack == null || count >= pack.LimitCount || Bullion < pack.Recharge) return;
            Bullion -= pack.Recharge;
            bought[id] = count + 1;
            Gold += RewardGold(pack.ItemId);
            Server.Log(Character.CharacterName + " buys gift pack " + pack.Name);
        }

        public void Process(C.GetEveryGify p)
        {
            if (!Welfare()) return;
            NewDay();
            Enqueue(new S.EveryGiftList { Gold = Gold, Infos = Packs(Gate.GiftPacks, packsBought) });
        }

        public void Process(C.BuyEveryGift p)
        {
            if (!Welfare()) return;
            NewDay();
            BuyPack(Gate.GiftPacks, packsBought, p.Id);
            Enqueue(new S.EveryGiftList { Gold = Gold, Infos = Packs(Gate.GiftPacks, packsBought) });
        }

        // Gem packs are limited by the week.
        private DateTime gemWeek;
        private readonly Dictionary<int, int> gemsBought = new Dictionary<int, int>();

        private void SendGemPacks()
        {
            DateTime monday = Time.Now.Date.AddDays(-(((int)Time.Now.DayOfWeek + 6) % 7));
            if (gemWeek != monday) gemsBought.Clear();
            gemWeek = monday;
            Enqueue(new S.GemGiftList { Gold = Gold, Infos = Packs(Gate.GemPacks, gemsBought) });
        }

        public void Process(C.GetGemGify p)
        {
            if (Welfare()) SendGemPacks();
        }

        public void Process(C.BuyGemGift p)
        {
            if (!Welfare()) return;
            SendGemPacks();
            BuyPack(Gate.GemPacks, gemsBought, p.Id);
            SendGemPacks();
        }

        // Bullion pays for the packs and cards (the stand-in sells none); cards run until the day stored, and give gold bars once a day.
        public long Bullion, GoldBars;
        public readonly Dictionary<int, DateTime> CardUntil = new Dictionary<int, DateTime>();
        private readonly Dictionary<int, DateTime> cardClaimed = new Dictionary<int, DateTime>();

        private int CardDays(int type)
        {
            return CardUntil.TryGetValue(type, out DateTime until) && until > Time.Now.Date ? (until - Time.Now.Date).Days : 0;
        }

        // 2 = not bought (or run out), 1 = today's gold bars due, 0 = received today.
        private int CardState(ClientPrivilegeInfo card)
        {
            if (CardDays(card.Type) == 0) return 2;
            return cardClaimed.TryGetValue(card.Type, out DateTime day) && day == Time.Now.Date ? 0 : 1;
        }

        private void SendCards()
        {
            Enqueue(new S.PrivilegeInfo
            {
                Infos = Gate.Cards.Select(c => new ClientPrivilegeInfo { Id = c.Id, Type = c.Type, Condition = c.Condition, ItemId = c.ItemId, Supplementary = c.Supplementary, State = CardState(c) }).ToList(),
                Prices = GameGate.CardPrices.Select(c => new ItemActivyInfo { Type = c.Key, Condition = "858," + c.Value }).ToList(),
                SilverCardDays = CardDays((int)MonthlyCardType.BUYCREDITCARDW), GoldCardDays = CardDays((int)MonthlyCardType.BUYCREDITCARDY),
                Bullion = Bullion, GoldBars = GoldBars,
            });
        }

        public void Process(C.GetPrivilegeInfo p)
        {
            if (Welfare()) SendCards();
        }

        // Buying or renewing takes the price in bullion; without enough nothing changes.
        public void Process(C.GetPrivilege p)
        {
            if (!Welfare()) return;
            ClientPrivilegeInfo card = Gate.Cards.FirstOrDefault(c => c.Type == p.Type);
            if (card != null && Bullion >= GameGate.CardPrices[card.Type])
            {
                Bullion -= GameGate.CardPrices[card.Type];
                CardUntil[card.Type] = Time.Now.Date.AddDays(CardDays(card.Type) + card.Condition);
                Server.Log(Character.CharacterName + " buys card " + card.Type);
            }
            SendCards();
        }

        public void Process(C.GetPrivilegeInfoId p)
        {
            if (!Welfare()) return;
            ClientPrivilegeInfo card = Gate.Cards.FirstOrDefault(c => c.Id == p.Id);
            if (card != null && CardState(card) == 1)
            {
                cardClaimed[card.Type] = Time.Now.Date;
                GoldBars += long.Parse(card.ItemId.Split(':')[1]);
            }
            SendCards();
        }

        public bool Invested;
        private readonly HashSet<int> investmentClaimed = new HashSet<int>();

        // 3 = not bought, 2 = level not reached, 1 = received, 0 = due.
        private int InvestmentState(ClientInvestmentInfo tier)
        {
            return !Invested ? 3 : investmentClaimed.Contains(tier.Id) ? 1 : Character.Level >= tier.Condition ? 0 : 2;
        }

        private void SendInvestment()
        {
            Enqueue(new S.InvestmentInfo
            {
                Bought = Invested, Gold = Gold, Price = new ItemActivyInfo { Type = GameGate.InvestmentType, Condition = "858," + GameGate.InvestmentPrice },
                Infos = Gate.Investments.Select(t => new ClientInvestmentInfo { Id = t.Id, Type = t.Type, Condition = t.Condition, ItemId = t.ItemId, State = InvestmentState(t) }).ToList(),
            });
        }

        public void Process(C.GetInvestmentInfo p)
        {
            if (Welfare()) SendInvestment();
        }

        public void Process(C.GetInvestment p)
        {
            if (!Welfare()) return;
            if (!Invested && p.Type == GameGate.InvestmentType && Bullion >= GameGate.InvestmentPrice)
            {
                Bullion -= GameGate.InvestmentPrice;
                Invested = true;
            }
            SendInvestment();
        }

        public void Process(C.GetInvestmentInfoId p)
        {
            if (!Welfare()) return;
            ClientInvestmentInfo tier = Gate.Investments.FirstOrDefault(t => t.Id == p.Id);
            if (tier != null && InvestmentState(tier) == 0)
            {
                investmentClaimed.Add(tier.Id);
                Gold += long.Parse(tier.ItemId.Split(';')[1]);
            }
            SendInvestment();
        }

        // Red envelopes drawn, the balance in yuan, the Alipay account bound, and the withdrawals asked for (the stand-in pays none out),
        // kept for the character.
        public int RedEnvelopeBalance { get => Kept.RedEnvelopeBalance; set => Kept.RedEnvelopeBalance = value; }
        public string AlipayAccount { get => Kept.AlipayAccount; set => Kept.AlipayAccount = value; }
        public List<int> Withdrawals => Kept.Withdrawals;
        private HashSet<int> redEnvelopesDrawn => Kept.RedEnvelopesDrawn;
        // The days online that the stand-in knows (this one) and the friends invited (none: it takes no invitations).
        private const int OnlineDays = 1, Invited = 0;

        // 2 = drawn, 1 = may be drawn, 0 = not done yet.
        private int RedEnvelopeState(BonusInfo r, int i)
        {
            int done = r.bonusType == BonusType.Invitation ? Invited : OnlineDays;
            return redEnvelopesDrawn.Contains(r.Id) ? 2 : done >= GameGate.RedEnvelopeNeeds[i] ? 1 : 0;
        }

        private string WithdrawalRefusal(int sum)
        {
            if (string.IsNullOrEmpty(AlipayAccount)) return "请先绑定支付宝账号.";
            return RedEnvelopeBalance < sum ? string.Format("余额不足{0}元，无法提现.", sum) : null;
        }

        private void SendRedEnvelopes(string message = null)
        {
            DateTime now = Time.Now;
            int minutes = (int)(now - OnlineSince).TotalMinutes;
            Enqueue(new S.RedEnvelopeInfo { Message = message, Data = new PacketData
            {
                Balance = RedEnvelopeBalance, BonusPool = Gate.RedEnvelopePool, InvitationCount = Invited, InvitationCode = "INV" + Character.CharacterIndex,
                Times = (Gate.RedEnvelopesEnd - now).TotalDays, OnOff = now < Gate.RedEnvelopesEnd, ContinuousOnlineDays = OnlineDays,
                AccumulatedOnlineDays = OnlineDays, TodayOnlineDuration = minutes, AccumulatedOnlineDuration = minutes,
                BonusInfoList = Gate.RedEnvelopes.Select((r, i) => new BonusInfo { Id = r.Id, amount = r.amount, msg = r.msg, bonusType = r.bonusType, state = RedEnvelopeState(r, i) }).ToList(),
                ReceiveList = GameGate.WithdrawalSums.Select((sum, i) => new ReceiveData { Id = i + 1, amountMoney = sum, Msg = WithdrawalRefusal(sum), state = WithdrawalRefusal(sum) == null ? 1 : 0 }).ToList(),
            } });
        }

        public void Process(C.DrawRedPacket p)
        {
            if (!Welfare()) return;
            for (int i = 0; i < Gate.RedEnvelopes.Count && Time.Now < Gate.RedEnvelopesEnd; i++)
            {
                BonusInfo r = Gate.RedEnvelopes[i];
                if ((!p.IsAll && r.Id != p.Id) || RedEnvelopeState(r, i) != 1) continue;
                redEnvelopesDrawn.Add(r.Id);
                RedEnvelopeBalance += r.amount;
                Gate.RedEnvelopePool -= r.amount;
            }
            SendRedEnvelopes();
        }

        public void Process(C.SetZFBLogin p)
        {
            if (!Welfare()) return;
            AlipayAccount = p.ZFBLogin;
            SendRedEnvelopes("已绑定支付宝账号：" + AlipayAccount);
        }

        // The sum comes from the gate's own list; without an account or enough balance the withdrawal is refused.
        public void Process(C.Withdrawal p)
        {
            if (!Welfare() || p.Id < 1 || p.Id > GameGate.WithdrawalSums.Length) return;
            int sum = GameGate.WithdrawalSums[p.Id - 1];
            string refusal = WithdrawalRefusal(sum);
            if (refusal == null)
            {
                RedEnvelopeBalance -= sum;
                Withdrawals.Add(sum);
                Server.Log(Character.CharacterName + " asks to withdraw " + sum + " yuan to " + AlipayAccount);
            }
            SendRedEnvelopes(refusal ?? string.Format("已申请提现{0}元.", sum));
        }
    }
}
