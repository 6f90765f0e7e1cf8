// The shared game library's client-side records: user items, magic, stats, rooms, rankings and other data the server sends.
using System;
using System.Collections.Generic;
using System.Reflection;
using Library.MyDrawing;
using Library.SystemModels;

namespace Library
{
    /// <summary>
    /// An item instance whose own values (count, level, added stats, flags, cooldown times) sit
    /// alongside an ItemInfo; InfoIndex mirrors that info's Index, so the item can be matched by
    /// number as well as by reference.
    /// </summary>
    public class ClientUserItem
    {
        public int Index;
        public int InfoIndex;
        public int Slot;
        public long Count;
        public int Level;
        public int strengthenLevel;
        public int AddStatValue;
        /// <summary>
        /// Flags is a [Flags] enum, so values combine: Worthless | Refinable is 3, and (Flags &amp;
        /// UserItemFlags.Refinable) != 0 tests one bit.
        /// </summary>
        public UserItemFlags Flags;
        /// <summary>
        /// Starts as an empty Stats, so reading any stat through its indexer gives 0 rather than
        /// failing on null.
        /// </summary>
        public Stats AddedStats = new Stats();
        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue, which is earlier than any Time.Now
        /// reading.
        /// </summary>
        public DateTime NextSpecialRepair, NextReset;
        public TimeSpan SpecialRepairCoolDown, ResetCoolDown;
        /// <summary>
        /// Private, so Functions.CopyFields, which copies public fields only, skips it; the copy
        /// constructor sets Info itself for that reason.
        /// </summary>
        private ItemInfo info;

        public ItemInfo Info
        {
            get { return info; }
            set
            {
                info = value;
                // Setting null clears info but leaves InfoIndex at its previous value; an item
                // whose info had Index 12 still reports InfoIndex 12.
                if (value != null) InfoIndex = value.Index;
            }
        }

        public ClientUserItem()
        {
        }

        /// <summary>
        /// Goes through the Info setter, so InfoIndex is filled from info.Index; a null info leaves
        /// InfoIndex at 0.
        /// </summary>
        public ClientUserItem(ItemInfo info, long count)
        {
            Info = info;
            Count = count;
        }

        /// <summary>
        /// Copies another item but with a new count, e.g. a copy of 5 from a stack of 20; the
        /// source's Count is not changed here.
        /// </summary>
        public ClientUserItem(ClientUserItem item, long count)
        {
            Functions.CopyFields(item, this);
            Info = item.Info;
            // Gives the copy its own Stats with a duplicated Values dictionary, so changing a stat
            // on one item does not change the other.
            AddedStats = new Stats(item.AddedStats);
            Count = count;
        }
    }

    public class ClientUserMagic
    {
        public MagicInfo Info;
        /// <summary>
        /// One key field per key set; each starts at SpellKey.None, value 0, which has no F-key
        /// label.
        /// </summary>
        public SpellKey Set1Key, Set2Key, Set3Key, Set4Key;
        /// <summary>
        /// DateTime.MinValue by default, so it is already in the past when compared with Time.Now.
        /// </summary>
        public DateTime NextCast;
    }

    /// <summary>
    /// Sparse map from Stat to value: a missing key reads as 0 and the indexer removes a key set to
    /// 0, so Values holds only nonzero stats as long as every write goes through the indexer.
    /// </summary>
    public class Stats
    {
        public Dictionary<Stat, int> Values = new Dictionary<Stat, int>();

        public Stats()
        {
        }

        public Stats(Stats stats)
        {
            // A null argument keeps the empty dictionary from the field initializer; otherwise the
            // entries go into a new dictionary, so later changes to either object do not reach the
            // other.
            if (stats != null) Values = new Dictionary<Stat, int>(stats.Values);
        }

        /// <summary>
        /// Counts stored entries, which equals the number of nonzero stats only if nothing wrote a
        /// zero into Values directly.
        /// </summary>
        public int Count => Values.Count;

        public int this[Stat stat]
        {
            get { return Values.TryGetValue(stat, out int value) ? value : 0; }
            set
            {
                // Removing instead of storing 0 keeps Count and any loop over Values limited to
                // stats in use; setting MinAC to 0 drops the MinAC key.
                if (value == 0) Values.Remove(stat);
                else Values[stat] = value;
            }
        }

        // "Title: value" (or "Title: min-max" for ranged stats); null when the stat is absent.
        public string GetFormat(Stat stat)
        {
            // Finds the enum member's field by its name and reads its StatDescription; a stat
            // without the attribute gives null.
            StatDescription d = typeof(Stat).GetField(stat.ToString()).GetCustomAttribute<StatDescription>();
            if (d == null) return null;
            switch (d.Mode)
            {
                // The Min member of a pair prints the whole range with its own Title, e.g. MinAC 3
                // and MaxAC 7 give "防御: 3-7"; it returns null only when both ends are 0.
                case StatType.Min:
                    if (this[stat] == 0 && this[d.MaxStat] == 0) return null;
                    return d.Title + ": " + this[stat] + "-" + this[d.MaxStat];
                case StatType.Max:
                    // With MinAC 3 and MaxAC 7 this returns null because MinAC already printed the
                    // range; with MinAC 0 and MaxAC 5 it returns "防御: 0-5".
                    if (this[d.MinStat] != 0 || this[stat] == 0) return null;
                    return d.Title + ": 0-" + this[stat];
                default:
                    // Covers StatType.None, Default and Time: a single value, omitted when it is
                    // 0.
                    return this[stat] == 0 ? null : d.Title + ": " + this[stat];
            }
        }
    }

    public class ClientUserItemStat
    {
        public Stat Stat;
        public int Amount;
    }

    /// <summary>
    /// Used as FlyingTeleport.LinkInfo and MakeUpGem.Link in the client packets; GridType stays
    /// None (0) until set.
    /// </summary>
    public class CellLinkInfo
    {
        public GridType GridType;
        public int Slot;
        public int Count;
    }

    public class ClientItemInfo
    {
        public int Index;
        public string ItemName;
        public ItemType ItemType;
        public RequiredClass RequiredClass;
        public RequiredGender RequiredGender;
        public RequiredType RequiredType;
        public int RequiredAmount;
        public int Shape;
        public ItemEffect Effect;
        public int Image;
        public int Durability;
        public int Price;
        public int Weight;
        public int StackSize;
        public bool StartItem;
        public decimal SellRate;
        public bool CanRepair, CanSell, CanStore, CanTrade, CanDrop, CanDeathDrop;
        public string Description;
        public Rarity Rarity;
        public bool CanAutoPot;
        public int BuffIcon;
        public int PartCount;
        public int Set;
        public string Drops;
        /// <summary>
        /// Starts empty, so stat lookups on a fresh ClientItemInfo give 0.
        /// </summary>
        public Stats stats = new Stats();
        public int WishGlod;
        public int RemoveGemStoneGlod;
        public int holeNum;
        public int composeGlod;
        public string nextName;
        public int Stdmode;
    }

    public class ItemActivyInfo
    {
        public int Type;
        public string Condition;
    }

    public class ServerInformation
    {
        public ushort ServerID;
        public string ServerName;
        /// <summary>
        /// ServerState runs from close (0) to full (3), so a new ServerInformation reads as close
        /// until set.
        /// </summary>
        public ServerState ServerState;
        public string SelectIP;
        public ushort SelectPort;
        public uint ID;
        public string ServerAreaName;
        public int LastServerID;
    }

    public class SelectInfo
    {
        public int CharacterIndex;
        public string CharacterName;
        public int Level;
        /// <summary>
        /// A new SelectInfo has Gender Male and Class Warrior, because those are the 0 members;
        /// MirGender.None and MirClass.None are 99.
        /// </summary>
        public MirGender Gender;
        public MirClass Class;
        public int Location;
        public DateTime LastLogin;
    }

    public class GAnnounce
    {
        public string Title;
        public string Titleannounce;
        public string Announce;
    }

    public class ClientGuildInfo
    {
        public string GuildName;
        public int GuildLevel;
        public int MemberLimit;
        public int Tax;
        /// <summary>
        /// Starts as an empty list, so a new guild info can be looped over without a null check.
        /// </summary>
        public List<ClientGuildMemberInfo> Members = new List<ClientGuildMemberInfo>();
    }

    public class ClientGuildMemberInfo
    {
        public string Name;
        public RankType Permission;
    }

    public class ClientRoom
    {
        public int RoomIndex;
        public string RoomName;
        public int RoomNum;
    }

    public class ClientRoomInfo
    {
        public int Index;
        public string RoomName;
        public string RoomMaster;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<string> AllPlayerName = new List<string>();
    }

    public class ClientObjectData
    {
        public int Health;
        public int MaxHealth;
    }

    public class ClientActiveRankInfo
    {
        public int RankTop;
        public string CharacterName;
        public MirClass Class;
        public int Level;
    }

    public class Friends
    {
        public string FriendName;
        public int Level;
        public MirClass Class;
        public string GuildName;
        public bool IsOnLine;
    }

    public class FloristList
    {
        /// <summary>
        /// A byte like BuyFlower.ID, so it holds 0 to 255.
        /// </summary>
        public byte Index;
        public int Type;
        public int Price;
        public int Discount;
        public int originalPrice;
        public int Count;
        public int LimitationCount;
        public string ItemIndex;
    }

    public class FlowerGiftListCharacter
    {
        public string Name;
        public MirClass Class;
        public MirGender Gender;
    }

    public class FlwoerContine
    {
        public int Top;
        public int Num;
    }

    public class FlowerListRanking
    {
        public int Ranking;
        public string Name;
        public int Num;
    }

    public class FlowerListReward
    {
        public string ItemIndex;
        public string rank;
    }

    public class BonusInfo
    {
        public int Id;
        public int amount;
        public int state;
        public BonusType bonusType;
        public string msg;
    }

    public class PacketData
    {
        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public List<BonusInfo> BonusInfoList = new List<BonusInfo>();
        public List<ReceiveData> ReceiveList = new List<ReceiveData>();
        public int Balance;
        public long BonusPool;
        public int InvitationCount;
        public double Times;
        public bool OnOff;
        public long ContinuousOnlineDays, AccumulatedOnlineDays, TodayOnlineDuration, AccumulatedOnlineDuration;
        public string InvitationCode;
    }

    public class ClientTodayGift
    {
        public int Index;
        public int Type;
        public int Cost;
        public int DisCount;
        public bool IsGet;
        public string RechargeID;
        public int Recharge;
        public int Item;
        public int Count;
    }

    /// <summary>
    /// Used as Synthesis.Material entries; the field types fix the ranges, e.g. MinRate and
    /// ColumnSize are bytes and cannot exceed 255.
    /// </summary>
    public class stuff
    {
        public uint Index;
        public ushort itemId;
        public uint MinNumber;
        public uint MaxNumber;
        public byte MinRate;
        public byte ColumnSize;
    }

    public class StartInformation
    {
        public int VipLevel;
        /// <summary>
        /// The three lists start empty rather than null.
        /// </summary>
        public List<int> VIPList = new List<int>();
        public List<int> VIPIconList = new List<int>();
        public List<int> VIPFrameList = new List<int>();
        public long TotalRechargeAmount;
    }
}
