// The shared game library's records for quests, titles, welfare, gifts, recharge and VIP (sent by the game server).
using System.Collections.Generic;

namespace Library.SystemModels
{
    /// <summary>
    /// Quest data is held in public fields only. Index is unsigned, and stage, State and Type are
    /// bytes, so those three can hold only 0 to 255.
    /// </summary>
    public class MainQuest
    {
        public uint Index;
        public byte stage;
        public ushort Subclass;
        public byte State;
        public byte Type;
        /// <summary>
        /// Title, Synopsis and Key share one declaration and stay null until they are assigned.
        /// </summary>
        public string Title, Synopsis, Key;
        public uint NpcID;
        public int QuestType;
        /// <summary>
        /// Each of the four lists starts empty rather than null, so a newly made MainQuest can be
        /// looped over without null checks.
        /// </summary>
        public List<MapRoute> MapRouteList = new List<MapRoute>();
        public List<KillMonster> KillMonsterList = new List<KillMonster>();
        public List<TaskFetch> TaskFetchList = new List<TaskFetch>();
        public List<Reward> RewardList = new List<Reward>();
    }

    public class MapRoute
    {
        public int X, Y;
        public string Mapid;
    }

    public class KillMonster
    {
        public int MonsterID;
        public int sum;
        public int FulfilAmount;
    }

    public class TaskFetch
    {
        public int ItemID;
        public int sum;
        public int FulfilAmount;
    }

    public class Reward
    {
    }

    public class ClientTitleState
    {
        public int ID, State, Wear;
    }

    public class ClientGiftBag
    {
        public int index;
        public string Name;
        public string ItemId;
        public int Type;
        public int Recharge;
        public int cost;
        public string RechargeID;
        public int ImageIndex;
        public bool IsGet;
        public string EquipImgIndex;
        public int state;
        public int LimitCount;
        public int BuyCount;
    }

    public class ClientEveryDayGiftBag
    {
        public int Id, Type, Condition;
        public string ItemId;
        public int state;
        public int Money;
    }

    public class ClientDailySignin
    {
        public int Id, Type, Day;
        public string ItemId;
        public int AccumulativeDay, VIP, Multiple;
        public bool IsSign;
        public int SignType;
    }

    public class ClientBossCopyInfo
    {
        public int Index;
        public string MapFileName;
        public string Description;
        public int Level, BossID, EnterCount, CanEnterCount;
        /// <summary>
        /// Rewards and MayDrop start as empty lists. Rewards holds strings, while MayDrop holds
        /// ints.
        /// </summary>
        public List<string> Rewards = new List<string>();
        public List<int> MayDrop = new List<int>();
        public string FBname;
        public int type;
        public int VIPLevel;
    }

    public class ClientInvestmentInfo
    {
        public int Id, Type, Condition;
        public string ItemId;
        public int State;
    }

    public class ClientPrivilegeInfo
    {
        public int Id, Type, Condition;
        public string ItemId;
        public string Supplementary;
        public int State;
    }

    /// <summary>
    /// The members start at 1, so the default value 0 of a MonthlyCardType variable matches neither
    /// named member.
    /// </summary>
    public enum MonthlyCardType { BUYCREDITCARDW = 1, BUYCREDITCARDY = 2 }

    public class PayInfo
    {
        /// <summary>
        /// Six int fields share one declaration, and each starts at 0 until set.
        /// </summary>
        public int ID, Type, RealMoney, GameMoney, FirstAward, ExtraAward;
        public string Name, AppproductID, ItemName;
    }

    public class OnlineRewardsInfo
    {
        public int Id;
        /// <summary>
        /// minute is a double, so it can hold fractional minutes such as 0.5.
        /// </summary>
        public double minute;
        public string ItemsId;
        public int Type;
    }

    /// <summary>
    /// This declares the same four fields as OnlineRewardsInfo with the same types, but in the
    /// order Id, Type, minute, ItemsId rather than Id, minute, ItemsId, Type.
    /// </summary>
    public class ClientOnlineRewardsInfo
    {
        public int Id;
        public int Type;
        public double minute;
        public string ItemsId;
    }

    public class ClientVIPGiftBag
    {
        public int Id;
        public string VIPClass;
        public string VIPItemId;
        public int Type, State;
    }

    public class ReceiveData
    {
        public int Id;
        public int amountMoney;
        /// <summary>
        /// receiveType starts at the enum's zero value until it is assigned.
        /// </summary>
        public ReceiveType receiveType;
        public string Msg;
        public int state;
    }
}
