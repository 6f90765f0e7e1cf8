// Part of the server stand-in: the game gate's social and activity state (friends, player search, daily activities, boss dungeons).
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
        // Characters of the stand-in's own data (never online), beside those of the accounts.
        public readonly List<SelectInfo> Residents = new List<SelectInfo>
        {
            new SelectInfo { CharacterIndex = -1, CharacterName = "剑圣", Level = 50, Class = MirClass.Warrior, Gender = MirGender.Male },
            new SelectInfo { CharacterIndex = -2, CharacterName = "月影", Level = 42, Class = MirClass.Wizard, Gender = MirGender.Female },
        };
        // Friends, applications (who asked to be a friend of the key) and block lists, by character name.
        public readonly Dictionary<string, HashSet<string>> FriendsOf = new Dictionary<string, HashSet<string>>(), ApplicantsOf = new Dictionary<string, HashSet<string>>(), BlockedBy = new Dictionary<string, HashSet<string>>();

        public static HashSet<string> Set(Dictionary<string, HashSet<string>> sets, string name)
        {
            if (!sets.TryGetValue(name, out HashSet<string> set)) sets[name] = set = new HashSet<string>();
            return set;
        }

        public const string FlowerItem = "玫瑰花";
        public const int FlowerIndex = 80;
        // Flowers received this round, by character name; the chart ranks them (a place needs at least its row's count).
        public readonly Dictionary<string, int> FlowersReceived = new Dictionary<string, int> { { "月影", 99 }, { "剑圣", 52 } };
        public readonly List<FlwoerContine> FlowerPlaces = new List<FlwoerContine> { new FlwoerContine { Top = 1, Num = 99 }, new FlwoerContine { Top = 2, Num = 50 }, new FlwoerContine { Top = 3, Num = 20 } };
        // Flowers given (the gift chart's points), by character name.
        public readonly Dictionary<string, int> FlowersGiven = new Dictionary<string, int> { { "剑圣", 120 } };
        // The florist's offers: 1 discounted (gold bars, daily limit), 2 gold bars, 3 gold (once).
        public readonly List<FloristList> FloristOffers = new List<FloristList>
        {
            new FloristList { Index = 1, Type = 1, Price = 8, Discount = 8, originalPrice = 10, LimitationCount = 5, ItemIndex = "80:10" },
            new FloristList { Index = 2, Type = 2, Price = 10, ItemIndex = "80:10" },
            new FloristList { Index = 3, Type = 3, Price = 5000, Discount = 5, LimitationCount = 1, ItemIndex = "80:5" },
        };
        // Flowers given, in order: who gave them to whom, how many.
        public readonly List<(string From, string To, int Num)> FlowerGifts = new List<(string, string, int)>();
        public readonly DateTime FlowerRoundEnd = DateTime.Today.AddDays(7);

        public SelectInfo Character(string name)
        {
            return Select.Characters.Values.SelectMany(l => l).Concat(Residents).FirstOrDefault(c => c.CharacterName == name);
        }

        // A character asks another to be friends: the other sees the request icon if online. False for an unknown or blocking one.
        public bool ApplyFriend(string from, string to)
        {
            if (Character(from) == null || Character(to) == null || from == to || Set(BlockedBy, to).Contains(from) || Set(FriendsOf, to).Contains(from)) return false;
            Set(ApplicantsOf, to).Add(from);
            Player(to)?.Enqueue(new S.FriendApplied { Name = from });
            return true;
        }

        // The daily activities (type 1). Times: start hour, minute, end hour, minute per window (';' between windows); none: all day.
        public readonly List<ActivityInfo> Activities = new List<ActivityInfo>
        {
            new ActivityInfo { ID = 1, Type = 1, Name = "全民挖矿", Days = "", Times = "", Level = 10, Explanation = "矿区全天开放.", Rule = "在矿区挖矿可获得矿石.", Rewards = "2" },
            new ActivityInfo { ID = 2, Type = 1, Name = "行会BOSS", Days = "", Times = "20,00,20,30", Level = 30, Explanation = "行会成员合力击败首领.", Rule = "需加入行会.", Rewards = "1;3" },
            new ActivityInfo { ID = 3, Type = 1, Name = "魔龙血域", Days = "", Times = "12,00,13,00;20,00,21,00", Level = 40, Explanation = "魔龙出没.", Rule = "死亡后不可再次进入.", Rewards = "" },
            new ActivityInfo { ID = 4, Type = 1, Name = "夺宝奇兵", Days = "6;7", Times = "19,00,19,30", Level = 35, Explanation = "周末寻宝.", Rule = "宝箱随机出现.", Rewards = "4" },
            new ActivityInfo { ID = 5, Type = 1, Name = "世界答题", Days = "", Times = "", Level = 1, Explanation = "回答问题获得经验.", Rule = "在聊天框作答.", Rewards = "" },
        };

        // Whether the activity is open at the time, and when its window ends (open) or the next one starts (closed), as ticks.
        public static (bool Open, long Ticks) ActivityState(ActivityInfo a, DateTime now)
        {
            if (a.Times == "") return (true, now.Date.AddDays(1).Ticks);
            List<(DateTime Start, DateTime End)> windows = new List<(DateTime, DateTime)>();
            for (int day = 0; day <= 7; day++)
                foreach (string w in a.Times.Split(';'))
                {
                    int[] t = w.Split(',').Select(int.Parse).ToArray();
                    DateTime date = now.Date.AddDays(day);
                    int weekDay = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
                    if (a.Days != "" && !a.Days.Split(';').Contains(weekDay.ToString())) continue;
                    windows.Add((date.AddHours(t[0]).AddMinutes(t[1]), date.AddHours(t[2]).AddMinutes(t[3])));
                }
            var open = windows.FirstOrDefault(w => w.Start <= now && now < w.End);
            if (open.End != default) return (true, open.End.Ticks);
            return (false, windows.Where(w => w.Start > now).Min(w => w.Start).Ticks);
        }

        // Titles by type (1 fame, 2 VIP, 3 own); Attribute lines split by ';'.
        public readonly List<TitleInfo> Titles = new List<TitleInfo>
        {
            new TitleInfo { ID = 1, Type = 1, Name = "初露锋芒", Attribute = "攻击+5;防御+5", IconIndex = 1, FrameCount = 1, GetConditions = "声望达到100" },
            new TitleInfo { ID = 2, Type = 1, Name = "威名远扬", Attribute = "攻击+10;防御+10;生命+100", IconIndex = 2, FrameCount = 1, GetConditions = "声望达到1000" },
            new TitleInfo { ID = 3, Type = 2, Name = "尊贵会员", Attribute = "生命+200", IconIndex = 3, FrameCount = 1, GetConditions = "VIP等级达到1" },
            new TitleInfo { ID = 4, Type = 3, Name = "行会新秀", Attribute = "生命+50", IconIndex = 4, FrameCount = 1, GetConditions = "拜见行会管理员" },
        };

        // The boss dungeons: daily ones (type 1, by level) and the VIP boss homes (type 2); EnterCount is the daily allowance.
        public readonly List<ClientBossCopyInfo> BossCopies = new List<ClientBossCopyInfo>
        {
            new ClientBossCopyInfo { Index = 1, MapFileName = "1", FBname = "骷髅洞", Description = "击败骷髅首领.", Level = 10, BossID = 3, EnterCount = 2, MayDrop = { 2, 3 }, type = 1 },
            new ClientBossCopyInfo { Index = 2, MapFileName = "1", FBname = "鹿园", Description = "击败鹿王.", Level = 5, BossID = 2, EnterCount = 3, MayDrop = { 1 }, type = 1 },
            new ClientBossCopyInfo { Index = 3, MapFileName = "1", FBname = "BOSS之家一层", Description = "VIP玩家可进入.", BossID = 3, EnterCount = 1, MayDrop = { 4 }, type = 2, VIPLevel = 1 },
        };
    }

    public sealed partial class GateConnection
    {
        // Entries into each boss dungeon today, by its index.
        public readonly Dictionary<int, int> BossCopyEntries = new Dictionary<int, int>();
        public readonly List<int> ActivitiesEntered = new List<int>();
        public readonly HashSet<int> OwnedTitles = new HashSet<int>();
        public int WornTitle;

        private void SendTitle(int id)
        {
            Enqueue(new S.TitleState { State = new ClientTitleState { ID = id, State = OwnedTitles.Contains(id) ? 1 : 0, Wear = WornTitle == id ? 1 : 0 }, Wear = WornTitle });
        }

        // The character gains a title (the client offers to wear it at once).
        public void GrantTitle(int id)
        {
            if (!Gate.Titles.Exists(t => t.ID == id) || !OwnedTitles.Add(id)) return;
            Enqueue(new S.NewTitle { ID = id });
            SendTitle(id);
        }

        // Wearing a title needs it owned; 0 takes the worn one off.
        public void Process(C.ChangeTitle p)
        {
            if (Character == null || (p.TitleID != 0 && !OwnedTitles.Contains(p.TitleID))) return;
            int old = WornTitle;
            WornTitle = p.TitleID;
            if (old != 0) SendTitle(old);
            if (WornTitle != 0) SendTitle(WornTitle);
        }

        public void SendFriends(int type)
        {
            var sets = type == 1 ? Gate.FriendsOf : type == 2 ? Gate.ApplicantsOf : Gate.BlockedBy;
            Enqueue(new S.FriendList
            {
                Type = type,
                Friends = GameGate.Set(sets, Character.CharacterName).Select(Gate.Character).Where(c => c != null)
                    .Select(c => new Friends { FriendName = c.CharacterName, Level = c.Level, Class = c.Class, IsOnLine = Gate.Player(c.CharacterName) != null }).ToList(),
            });
        }

        public void Process(C.UpdateFriend p)
        {
            if (Character != null && p.Type >= 1 && p.Type <= 3) SendFriends(p.Type);
        }

        public void Process(C.AddFriends p)
        {
            if (Character == null) return;
            if (!Gate.ApplyFriend(Character.CharacterName, p.Name)) Enqueue(new S.Chat { Text = p.Name + " 无法添加为好友.", Type = MessageType.System });
        }

        // Accepting an application makes both friends; withdrawing (refusing) drops it.
        public void Process(C.ApplyFriends p)
        {
            if (Character == null || !GameGate.Set(Gate.ApplicantsOf, Character.CharacterName).Remove(p.Name)) return;
            GameGate.Set(Gate.FriendsOf, Character.CharacterName).Add(p.Name);
            GameGate.Set(Gate.FriendsOf, p.Name).Add(Character.CharacterName);
            SendFriends(2);
        }

        public void Process(C.WithdrawFriends p)
        {
            if (Character == null || !GameGate.Set(Gate.ApplicantsOf, Character.CharacterName).Remove(p.Name)) return;
            SendFriends(2);
        }

        public void Process(C.DeleteFriends p)
        {
            if (Character == null) return;
            GameGate.Set(Gate.FriendsOf, Character.CharacterName).Remove(p.Name);
            GameGate.Set(Gate.FriendsOf, p.Name).Remove(Character.CharacterName);
            SendFriends(1);
        }

        public void Process(C.BlockAdd p)
        {
            if (Character == null || Gate.Character(p.Name) == null) return;
            GameGate.Set(Gate.BlockedBy, Character.CharacterName).Add(p.Name);
            GameGate.Set(Gate.FriendsOf, Character.CharacterName).Remove(p.Name);
            GameGate.Set(Gate.FriendsOf, p.Name).Remove(Character.CharacterName);
            SendFriends(1);
        }

        public void Process(C.DeleteBlack p)
        {
            if (Character == null) return;
            GameGate.Set(Gate.BlockedBy, Character.CharacterName).Remove(p.Name);
            SendFriends(3);
        }

        // A player search names the character found (none for an unknown name) and the flower that can be given.
        public void Process(C.SearchforPlayer p)
        {
            if (Character == null) return;
            Enqueue(new S.SearchforPlayer { SearchPlayers = new S.SearchPlayer { Name = Gate.Character(p.Name)?.CharacterName, ItemName = GameGate.FlowerItem } });
        }

        // The flower chart: places filled in order by those with the most flowers who reach the place's count.
        public void Process(C.SelectFlowerList p)
        {
            if (Character == null) return;
            List<FlowerListRanking> ranking = new List<FlowerListRanking>();
            var ranked = Gate.FlowersReceived.OrderByDescending(kv => kv.Value).ToList();
            foreach (FlwoerContine place in Gate.FlowerPlaces)
            {
                int i = ranking.Count;
                if (i < ranked.Count && ranked[i].Value >= place.Num) ranking.Add(new FlowerListRanking { Ranking = place.Top, Name = ranked[i].Key, Num = ranked[i].Value });
            }
            Gate.FlowersReceived.TryGetValue(Character.CharacterName, out int mine);
            Enqueue(new S.SelectFlowerList
            {
                Title = "鲜花榜", ActivityTime = DateTime.Today.ToString("MM月dd日") + "-" + Gate.FlowerRoundEnd.ToString("MM月dd日"), EndTime = Gate.FlowerRoundEnd,
                Item = GameGate.FlowerItem, Num = mine, FlwoerContineList = Gate.FlowerPlaces, RankingList = ranking,
                RewardsList = new List<FlowerListReward> { new FlowerListReward { rank = "1", ItemIndex = "1:10000,2:20" }, new FlowerListReward { rank = "2-3", ItemIndex = "1:5000" } },
            });
        }

        // The gift chart ranks givers the same way, one reward per place, and suggests characters to give flowers to.
        public void Process(C.SelectFlowerGiftList p)
        {
            if (Character == null) return;
            List<FlowerListRanking> ranking = new List<FlowerListRanking>();
            var ranked = Gate.FlowersGiven.OrderByDescending(kv => kv.Value).ToList();
            foreach (FlwoerContine place in Gate.FlowerPlaces)
                if (ranking.Count < ranked.Count && ranked[ranking.Count].Value >= place.Num) ranking.Add(new FlowerListRanking { Ranking = place.Top, Name = ranked[ranking.Count].Key, Num = ranked[ranking.Count].Value });
            Gate.FlowersGiven.TryGetValue(Character.CharacterName, out int given);
            Enqueue(new S.SelectFlowerGiftList
            {
                Title = "送花榜", Item = GameGate.FlowerItem, Num = FlowersHeld(), GiftedNum = given, FlwoerContineList = Gate.FlowerPlaces, RankingList = ranking,
                RewardsList = Gate.FlowerPlaces.Select(f => new FlowerListReward { rank = f.Top.ToString(), ItemIndex = "1:" + (4000 - 1000 * f.Top) }).ToList(),
                CharacterList = GiftBatch(),
            });
        }

        // The characters suggested for gifts, two at a time, in turn ("换一批" moves to the next two).
        private int giftBatch;

        private List<FlowerGiftListCharacter> GiftBatch()
        {
            var all = Gate.Residents.Concat(Gate.Select.Characters.Values.SelectMany(l => l)).Where(c => c.CharacterName != Character.CharacterName).ToList();
            return Enumerable.Range(giftBatch * 2, Math.Min(2, all.Count)).Select(i => all[i % all.Count])
                .Select(c => new FlowerGiftListCharacter { Name = c.CharacterName, Class = c.Class, Gender = c.Gender }).ToList();
        }

        public void Process(C.Changebatch p)
        {
            if (Character == null) return;
            giftBatch++;
            Enqueue(new S.FlowerGiftCharacters { CharacterList = GiftBatch() });
        }

        // The florist's offers with what the character bought of each (today for the daily ones), after the purse.
        public void Process(C.SelectFloristList p)
        {
            if (Character == null) return;
            Enqueue(new S.FlowerPurse { Gold = Gold, GoldBars = (int)GoldBars });
            Enqueue(new S.SelectFloristList
            {
                Title = "花店",
                FloristList = Gate.FloristOffers.Select(f => new FloristList { Index = f.Index, Type = f.Type, Price = f.Price, Discount = f.Discount, originalPrice = f.originalPrice, LimitationCount = f.LimitationCount, ItemIndex = f.ItemIndex, Count = FlowersBought(f) }).ToList(),
            });
        }

        // Offers bought: by offer index, with the day of the last purchase (the daily offer, type 1, counts that day only).
        private readonly Dictionary<byte, (DateTime Day, int Count)> flowersBought = new Dictionary<byte, (DateTime, int)>();

        private int FlowersBought(FloristList offer)
        {
            return flowersBought.TryGetValue(offer.Index, out var b) && (offer.Type != 1 || b.Day == DateTime.Today) ? b.Count : 0;
        }

        public int FlowersHeld()
        {
            return Inventory.Where(i => i != null && i.InfoIndex == GameGate.FlowerIndex).Sum(i => (int)i.Count);
        }

        // Puts count of an item in the bag: on its stacks first, then in empty slots.
        private void GainItem(int infoIndex, int count)
        {
            ClientUserItem[] bag = Inventory;
            int stack = LoginWorld.Items.Find(i => i.Index == infoIndex).StackSize;
            for (int slot = 0; slot < bag.Length && count > 0; slot++)
            {
                if (bag[slot] == null) bag[slot] = new ClientUserItem { Index = bag.Where(i => i != null).Select(i => i.Index).DefaultIfEmpty(0).Max() + 1, InfoIndex = infoIndex };
                else if (bag[slot].InfoIndex != infoIndex) continue;
                int n = Math.Min(count, stack - (int)bag[slot].Count);
                bag[slot].Count += n;
                count -= n;
            }
        }

        // Buying an offer takes its price in gold (type 3) or gold bars, within its limit, and puts its flowers in the bag.
        public void Process(C.BuyFlower p)
        {
            FloristList offer = Gate.FloristOffers.FirstOrDefault(f => f.Index == p.ID);
            if (Character == null || offer == null) return;
            int bought = FlowersBought(offer);
            string refusal = offer.LimitationCount > 0 && bought >= offer.LimitationCount ? "已达到限购次数." : offer.Type == 3 ? (Gold < offer.Price ? "金币不足." : null) : GoldBars < offer.Price ? "金条不足." : null;
            if (refusal != null)
            {
                Enqueue(new S.Chat { Text = refusal, Type = MessageType.System });
                return;
            }
            if (offer.Type == 3) Gold -= (long)offer.Price; else GoldBars -= (long)offer.Price;
            flowersBought[offer.Index] = (DateTime.Today, bought + 1);
            foreach (string item in offer.ItemIndex.Split(';'))
                GainItem(int.Parse(item.Split(':')[0]), int.Parse(item.Split(':')[1]));
            Server.Log(Character.CharacterName + " buys flower offer " + offer.Index);
            SendInventory();
            Process(new C.SelectFloristList());
            Process(new C.SelectFlowerList());
        }

        // Giving takes the flowers from the bag and counts them on both charts and in the records; the charts are sent again.
        public void Process(C.GiveFlower p)
        {
            if (Character == null || p.Count <= 0) return;
            SelectInfo to = Gate.Character(p.Name);
            if (to == null || to.CharacterName == Character.CharacterName || FlowersHeld() < p.Count)
            {
                Enqueue(new S.Chat { Text = to == null || to.CharacterName == Character.CharacterName ? "无法赠送给" + p.Name + "." : GameGate.FlowerItem + "不足.", Type = MessageType.System });
                return;
            }
            int left = p.Count;
            ClientUserItem[] bag = Inventory;
            for (int slot = 0; slot < bag.Length && left > 0; slot++)
            {
                if (bag[slot]?.InfoIndex != GameGate.FlowerIndex) continue;
                int n = (int)Math.Min(left, bag[slot].Count);
                left -= n;
                if ((bag[slot].Count -= n) == 0) bag[slot] = null;
            }
            Gate.FlowersReceived[to.CharacterName] = (Gate.FlowersReceived.TryGetValue(to.CharacterName, out int r) ? r : 0) + p.Count;
            Gate.FlowersGiven[Character.CharacterName] = (Gate.FlowersGiven.TryGetValue(Character.CharacterName, out int g) ? g : 0) + p.Count;
            Gate.FlowerGifts.Add((Character.CharacterName, to.CharacterName, p.Count));
            Server.Log(Character.CharacterName + " gives " + p.Count + " flowers to " + to.CharacterName);
            SendInventory();
            Process(new C.SelectFlowerList());
            Process(new C.SelectFlowerGiftList());
        }

        // The character's gift records: flowers given, or (RewardRecordFlower) received.
        public void Process(C.GiftRecordFlowe p)
        {
            if (Character != null) Enqueue(new S.GiftRecordFlower { IsGiftRecord = true, GiftRecords = Gate.FlowerGifts.Where(g => g.From == Character.CharacterName).Select(g => new S.GiftRecord { Name = g.To, ItemName = GameGate.FlowerItem, Num = g.Num }).ToList() });
        }

        public void Process(C.RewardRecordFlower p)
        {
            if (Character != null) Enqueue(new S.GiftRecordFlower { GiftRecords = Gate.FlowerGifts.Where(g => g.To == Character.CharacterName).Select(g => new S.GiftRecord { Name = g.From, ItemName = GameGate.FlowerItem, Num = g.Num }).ToList() });
        }

        // The honour chart: the day's contest ranks every character by level; the first places win the rewards.
        public void SendHonourChart()
        {
            if (Character == null) return;
            DateTime end = DateTime.Today.AddDays(1);
            Enqueue(new S.OpenHonorChart
            {
                Description = "每日争夺榜首,活动结束时按排名发放奖励.", HonorWeek = "跨服荣耀", ActivityTime = DateTime.Today.ToString("MM月dd日") + " 00:00-24:00", EndTime = end,
                CurrentCompetition = "等级争夺", MatchTomorrow = "等级争夺",
                rewardList = new List<S.HonorReward> { new S.HonorReward { rank = "第1名", ItemIndex = "1:10000;" + GameGate.FlowerIndex + ":9" }, new S.HonorReward { rank = "第2-3名", ItemIndex = "1:5000" } },
                rankingList = Gate.Select.Characters.Values.SelectMany(l => l).Concat(Gate.Residents).OrderByDescending(c => c.Level).ThenBy(c => c.CharacterName)
                    .Select(c => new S.HonorRanking { Name = c.CharacterName, Ranking = c.Level.ToString() }).ToList(),
            });
        }

        // With the handshake the client gets the daily activities and which of them are open.
        public override void OnConnect()
        {
            base.OnConnect();
            Enqueue(new S.ActivityList { Infos = Gate.Activities });
            Enqueue(new S.TitleList { Infos = Gate.Titles });
            foreach (ActivityInfo a in Gate.Activities)
            {
                var state = GameGate.ActivityState(a, DateTime.Now);
                Enqueue(new S.activeOpen { activeID = a.ID, isOpen = state.Open, second = state.Ticks });
            }
        }

        // Entering an activity counts only while it is open.
        public void Process(C.EnterActivity p)
        {
            ActivityInfo a = Gate.Activities.FirstOrDefault(x => x.ID == p.activeID);
            if (Character == null || a == null || !GameGate.ActivityState(a, DateTime.Now).Open) return;
            ActivitiesEntered.Add(a.ID);
            Server.Log(Character.CharacterName + " enters " + a.Name);
        }

        public void Process(C.ClickBossCopy p)
        {
            if (Character == null) return;
            Enqueue(new S.BossCopyList
            {
                Infos = Gate.BossCopies.Select(b => new ClientBossCopyInfo
                {
                    Index = b.Index, MapFileName = b.MapFileName, FBname = b.FBname, Description = b.Description, Level = b.Level, BossID = b.BossID,
                    EnterCount = b.EnterCount, CanEnterCount = b.EnterCount - (BossCopyEntries.TryGetValue(b.Index, out int n) ? n : 0),
                    MayDrop = b.MayDrop.ToList(), Rewards = b.Rewards.ToList(), type = b.type, VIPLevel = b.VIPLevel,
                }).ToList(),
            });
        }

        // Entering counts against the day's allowance (the list is sent again with what is left); with none left nothing happens.
        public void Process(C.EnterBossCopy p)
        {
            ClientBossCopyInfo copy = Gate.BossCopies.FirstOrDefault(b => b.Index == p.Index);
            if (Character == null || copy == null) return;
            BossCopyEntries.TryGetValue(p.Index, out int n);
            if (n >= copy.EnterCount) return;
            BossCopyEntries[p.Index] = n + 1;
            Server.Log(Character.CharacterName + " enters " + copy.FBname);
            Process(new C.ClickBossCopy());
        }
    }
}
