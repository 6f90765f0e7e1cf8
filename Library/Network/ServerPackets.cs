// Packets the login, select and game servers send to the client.
using System;
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    // Login server
    public sealed class TimedOut : Packet { }
    public sealed class NewAccount : Packet { public NewAccountResult Result; }
    /// <summary>
    /// Duration is sent as its tick count, so it round-trips exactly. Wire order is Duration,
    /// Message, Result.
    /// </summary>
    public sealed class ChangePassword : Packet { public ChangePasswordResult Result; public TimeSpan Duration; public string Message; }
    /// <summary>
    /// Members are written in ordinal name order with uppercase first: Duration, Message, Result,
    /// SessionID, then server.
    /// </summary>
    public sealed class Login : Packet
    {
        public LoginResult Result;
        public TimeSpan Duration;
        public string Message;
        public int SessionID;
        /// <summary>
        /// A null list is written as one zero byte and read back as null; otherwise a count is
        /// followed by each server entry.
        /// </summary>
        public List<ServerInformation> server = new List<ServerInformation>();
    }
    /// <summary>
    /// SessionID is written before TOMKey, because S sorts before T.
    /// </summary>
    public sealed class SelectZoneok : Packet { public int SessionID, TOMKey; }
    // msg: Base64 of Packet.Compress of the Load* packets below, written in order with Packet.WriteObject.
    public sealed class ServerConfiguration : Packet { public string msg; }
    /// <summary>
    /// The Load* lists have no initializer. An unset list goes as a single zero byte and is read
    /// back as null, not as an empty list.
    /// </summary>
    public sealed class LoadMapInfo : Packet { public List<MapInfo> MapInfos; }
    public sealed class LoadnPCInfos : Packet { public List<ClientNPCInfo> nPCInfos; }
    public sealed class LoadItemInfo : Packet { public List<ClientItemInfo> ItemInfos; }
    public sealed class LoadMonsterInfo : Packet { public List<MonsterInfo> MonsterInfo; }
    public sealed class LoadMagicInfo : Packet { public List<MagicInfo> MagicInfo; }
    public sealed class LoadCompanionInfo : Packet { public List<CompanionInfo> CompanionInfo; }
    public sealed class LoadCompanionLevelInfo : Packet { public List<CompanionLevelInfo> CompanionLevelInfo; }
    public sealed class LoadCompanionSkillInfo : Packet { public List<CompanionSkillInfo> CompanionSkillInfo; }
    public sealed class LoadCastleInfo : Packet { public List<CastleInfo> CastleInfo; }
    public sealed class LoadMapRegion : Packet { public List<MapRegion> MapRegion; }
    public sealed class LoadMovementInfo : Packet { public List<MovementInfo> MovementInfo; }
    public sealed class LoadClientStoreInfo : Packet { public List<StoreInfo> ClientStoreInfo; }

    // Select server
    public sealed class SelectZone : Packet { public LoginResult Result; public List<SelectInfo> Characters = new List<SelectInfo>(); public bool TestServer; }
    public sealed class NewCharacter : Packet { public NewCharacterResult Result; public SelectInfo Character; }
    public sealed class DeleteCharacter : Packet { public DeleteCharacterResult Result; public int DeletedIndex; }
    /// <summary>
    /// IP precedes port, because uppercase letters sort before lowercase ones.
    /// </summary>
    public sealed class StartGate : Packet { public string IP; public int port; }
    public sealed class SelectLogout : Packet { }
    public sealed class StartGame : Packet { public StartGameResult Result; public TimeSpan Duration; }

    // Game server
    public sealed class activeOpen : Packet { public int activeID; public bool isOpen; public long second; }
    /// <summary>
    /// OpenRoom goes before clientRoomList on the wire, since uppercase sorts first.
    /// </summary>
    public sealed class RoomList : Packet { public List<ClientRoom> clientRoomList = new List<ClientRoom>(); public int OpenRoom; }
    /// <summary>
    /// Wire order: IndexList, NpcIndex, ObjectID, Page, Type, say.
    /// </summary>
    public sealed class NPCResponse : Packet
    {
        public int NpcIndex;
        public uint ObjectID;
        public NPCDialogType Type;
        public List<int> IndexList = new List<int>();
        public List<string> say = new List<string>();
        public NPCPage333 Page;
    }
    public sealed class ShopOneItemList : Packet { public List<ClientUserItem> clientUserItems = new List<ClientUserItem>(); public int SelectIndex; }
    /// <summary>
    /// ShopItemClass is not a Packet, so it has no type id. Inside ShopAllItemClass each entry is a
    /// flag byte, then Index, InfoIndex, and Rate as a 16-byte decimal.
    /// </summary>
    public sealed class ShopItemClass { public int Index, InfoIndex; public decimal Rate; }
    public sealed class ShopAllItemClass : Packet { public int NpcIndex; public List<ShopItemClass> itemClasses = new List<ShopItemClass>(); }
    public sealed class GetClientToDayGift : Packet { public int JtCount; public List<ClientTodayGift> ClientToDayGift = new List<ClientTodayGift>(); }

    public sealed class SelectFloristList : Packet { public string Title; public List<FloristList> FloristList = new List<FloristList>(); }
    /// <summary>
    /// Wire order: CharacterList, FlwoerContineList, GiftedNum, Item, Num, RankingList,
    /// RewardsList, Title.
    /// </summary>
    public sealed class SelectFlowerGiftList : Packet
    {
        public string Title, Item;
        public int Num, GiftedNum;
        public List<FlwoerContine> FlwoerContineList = new List<FlwoerContine>();
        public List<FlowerGiftListCharacter> CharacterList = new List<FlowerGiftListCharacter>();
        public List<FlowerListRanking> RankingList = new List<FlowerListRanking>();
        public List<FlowerListReward> RewardsList = new List<FlowerListReward>();
    }
    public sealed class SelectFlowerList : Packet
    {
        public string ActivityTime, Item, Title;
        /// <summary>
        /// EndTime goes through DateTime.ToBinary, which keeps the Kind; a Local value is restored
        /// in the reading machine's time zone.
        /// </summary>
        public DateTime EndTime;
        public int Num;
        public List<FlwoerContine> FlwoerContineList = new List<FlwoerContine>();
        public List<FlowerListReward> RewardsList = new List<FlowerListReward>();
        public List<FlowerListRanking> RankingList = new List<FlowerListRanking>();
    }
    public sealed class ChangeFlowerList : Packet { public int Icon, GiftRecordIcon; }
    /// <summary>
    /// Helper classes such as GiftRecord are created on read through their parameterless
    /// constructor and then filled member by member.
    /// </summary>
    public sealed class GiftRecord { public string Name, ItemName; public int Num; }
    public sealed class GiftRecordFlower : Packet { public bool IsGiftRecord; public List<GiftRecord> GiftRecords = new List<GiftRecord>(); }
    public sealed class HonorReward { public string ItemIndex, rank; }
    public sealed class HonorRanking { public string Name, Ranking; }
    public sealed class OpenHonorChart : Packet
    {
        public string Description, HonorWeek, ActivityTime, CurrentCompetition, MatchTomorrow;
        public DateTime EndTime;
        public List<HonorReward> rewardList = new List<HonorReward>();
        public List<HonorRanking> rankingList = new List<HonorRanking>();
    }
    /// <summary>
    /// The four reward lists have no initializer and may arrive as null. Wire order is Description,
    /// FirstRewards, FourthRewards, Index, SecondRewards, ThirdRewards, endTime, startTime.
    /// </summary>
    public sealed class ClientRanking
    {
        public int Index;
        public DateTime startTime, endTime;
        public string Description;
        public List<string> FirstRewards, SecondRewards, ThirdRewards, FourthRewards;
    }
    /// <summary>
    /// ClientRanking is sealed, so a non-null value always gets flag 1 and no type name.
    /// </summary>
    public sealed class RankingActivity : Packet { public bool IsCurrentWeek; public ClientRanking ClientRanking; }
    /// <summary>
    /// Wire order: RankTopList, btnStatus, condition, money.
    /// </summary>
    public sealed class RankingTop : Packet { public int money, condition; public List<ClientActiveRankInfo> RankTopList = new List<ClientActiveRankInfo>(); public string btnStatus; }
    public sealed class SearchPlayer { public string Name, ItemName; }
    public sealed class SearchforPlayer : Packet { public SearchPlayer SearchPlayers; }

    // Forge
    public sealed class selectGem : Packet { public ClientUserItem gemItem; public int Slot; public GridType Type; }
    /// <summary>
    /// Wire order: InfoIndex, ItemName, LockStatList, NewAddedStats, OldAddedStats, Slot, Type,
    /// lockGold, needGlod.
    /// </summary>
    public sealed class SelectWashItem : Packet
    {
        public int InfoIndex, Slot;
        public GridType Type;
        public string ItemName;
        public int needGlod, lockGold;
        public List<ClientUserItemStat> OldAddedStats = new List<ClientUserItemStat>();
        public List<ClientUserItemStat> NewAddedStats = new List<ClientUserItemStat>();
        public List<int> LockStatList = new List<int>();
    }
    /// <summary>
    /// Fields are sent as AC, DC, GLOD, HP, ItemIndex, ItemName, MC, MP, MR, NeedItem, SC, STONE;
    /// between SC and STONE the second letters C and T decide the order.
    /// </summary>
    public sealed class ClientStrengThen { public int ItemIndex; public string ItemName; public int STONE, GLOD; public string NeedItem; public int HP, MP, AC, MR, DC, MC, SC; }
    /// <summary>
    /// The member named GridType sorts first: GridType, Slot, clientStrengThen, currentLevel,
    /// probability.
    /// </summary>
    public sealed class selectStrengThen : Packet { public ClientStrengThen clientStrengThen; public int Slot; public GridType GridType; public int probability, currentLevel; }
    public sealed class SelectGemInlayItem : Packet
    {
        public int InfoIndex, Slot;
        public GridType Type;
        public ClientUserItem Item;
        public string openTypeStr, gemType;
        public List<ClientUserItem> stoneItems = new List<ClientUserItem>();
    }
    /// <summary>
    /// Wire order: FuImage, FuName, FuSum, InfoIndex, Slot, Type, currentItem, openTypeStr,
    /// recastGlod, stoneItems, useFuNum.
    /// </summary>
    public sealed class selectRecast : Packet
    {
        public int InfoIndex, Slot;
        public GridType Type;
        public ClientUserItem currentItem;
        public int FuImage;
        public string FuName;
        public int FuSum, useFuNum, recastGlod;
        public string openTypeStr;
        public List<ClientUserItem> stoneItems = new List<ClientUserItem>();
    }
    /// <summary>
    /// Wire order: EquidItem, Material, illustrate.
    /// </summary>
    public sealed class Synthesis : Packet { public int EquidItem; public string illustrate; public List<stuff> Material = new List<stuff>(); }
    public sealed class EquipSynthesis : Packet { public List<int> UserItemList = new List<int>(); }
    /// <summary>
    /// Wire order: Grid, Item, Slot.
    /// </summary>
    public sealed class UpdateItem : Packet { public int Slot; public GridType Grid; public ClientUserItem Item; }
}
