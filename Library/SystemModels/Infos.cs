// The shared game library's database records (items, maps, NPCs, monsters, magic...), sent by the login server.
using System;
using System.Collections.Generic;
using Library.MyDrawing;

namespace Library.SystemModels
{
    public class ItemInfo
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
        /// <summary>
        /// SellRate is a decimal, so rates such as 0.1 are held exactly rather than as a binary
        /// fraction.
        /// </summary>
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
        /// Stats is created with the instance, so it is never null on a newly made ItemInfo.
        /// </summary>
        public Stats Stats = new Stats();
        public int WishGlod;
        public int RemoveGemStoneGlod;
        public int holeNum;
        public int composeGlod;
        public string nextName;
        public int Stdmode;
    }

    public class MapInfo
    {
        public int Index;
        public string FileName;
        public string Description;

        /// <summary>
        /// Passes the received info and this instance to Functions.CopyFields, then adds this
        /// instance, not info, to Globals.MapInfoList. The add comes second, so if CopyFields
        /// throws, nothing is registered. List.Add does not check for duplicates, so calling this
        /// twice on one instance lists it twice.
        /// </summary>
        public void ToMapInfo(MapInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.MapInfoList.Add(this);
        }
    }

    public class MapRegion
    {
        public int Index;
        /// <summary>
        /// Map holds a reference to a MapInfo object, unlike ClientNPCInfo, which refers to its map
        /// by index.
        /// </summary>
        public MapInfo Map;
        /// <summary>
        /// PointList starts empty, not null.
        /// </summary>
        public List<Point> PointList = new List<Point>();

        /// <summary>
        /// Follows the same pattern as MapInfo.ToMapInfo: CopyFields runs first, then this instance
        /// is added to Globals.MapRegionInfoList, with no duplicate check.
        /// </summary>
        public void ToMapRegion(MapRegion info)
        {
            Functions.CopyFields(info, this);
            Globals.MapRegionInfoList.Add(this);
        }
    }

    public class QuestInfo
    {
        public int Index;
    }

    public class NPCInfo
    {
        public int Index;
        public MapRegion Region;
        public int Image;
        public string NPCName;
        public Point Location;
        public string sellTypeNums;
        /// <summary>
        /// StartQuests, FinishQuests and Goods each start as an empty list.
        /// </summary>
        public List<QuestInfo> StartQuests = new List<QuestInfo>();
        public List<QuestInfo> FinishQuests = new List<QuestInfo>();
        public List<NPCGood> Goods = new List<NPCGood>();
    }

    // An NPC as the login server sends it: region and map by index.
    public class ClientNPCInfo
    {
        public int Index;
        public int Region;
        public int MapIndex;
        public Point Location;
        public int Image;
        public string NPCName;
        public string sellTypeNums;
    }

    public class NPCGood
    {
        /// <summary>
        /// NonSerialized makes serializers that honour the attribute skip this field. That keeps
        /// the NPCGood-to-NPCInfo back-reference out of the output; together with NPCInfo.Goods,
        /// that reference would otherwise form a cycle.
        /// </summary>
        [NonSerialized] public NPCInfo NPC;
        public int Index;
        public ItemInfo Item;
        public decimal Rate;
        /// <summary>
        /// clientUserItems starts as an empty list.
        /// </summary>
        public List<ClientUserItem> clientUserItems = new List<ClientUserItem>();
    }

    public class NPCPage333
    {
        public string Say;
    }

    public class MonsterInfo
    {
        public int Index;
        public string MonsterName;
        public MonsterImage Image;
        public int AI;

        /// <summary>
        /// CopyFields runs first, then this instance is added to Globals.MonsterInfoList. A second
        /// call on the same instance adds it again.
        /// </summary>
        public void ToMonsterInfo(MonsterInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.MonsterInfoList.Add(this);
        }
    }

    public class MagicInfo
    {
        public int Index;
        public int Icon;
    }

    public class CompanionInfo
    {
        public int Index;

        public void ToCompanionInfo(CompanionInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.CompanionInfoList.Add(this);
        }
    }

    public class CompanionLevelInfo
    {
        public int Level;

        public void ToCompanionLevelInfo(CompanionLevelInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.CompanionLevelInfoList.Add(this);
        }
    }

    public class CompanionSkillInfo
    {
        public int Level;

        public void ToCompanionSkillInfo(CompanionSkillInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.CompanionSkillInfoList.Add(this);
        }
    }

    public class CastleInfo
    {
        public int Index;
        public string Name;

        public void ToCastleInfo(CastleInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.CastleInfoList.Add(this);
        }
    }

    public class MovementInfo
    {
        public int Index;

        /// <summary>
        /// Registers this instance in Globals.MovementInfoList after CopyFields, in the same order
        /// as the other registration methods.
        /// </summary>
        public void ToMonsterInfo(MovementInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.MovementInfoList.Add(this);
        }
    }

    public class StoreInfo
    {
        public int Index;

        /// <summary>
        /// Registers this instance in Globals.StoreInfoList after CopyFields. An exception from
        /// CopyFields leaves the list unchanged.
        /// </summary>
        public void ToStoreInfo(StoreInfo info)
        {
            Functions.CopyFields(info, this);
            Globals.StoreInfoList.Add(this);
        }
    }

    public class TitleInfo
    {
        public int ID;
        public string Name;
        public int Type;
        public string Attribute;
        public int IconIndex;
        public int FrameCount;
        public string GetConditions;
    }

    public class TreasureHuntInfo
    {
        public int Gender;
        /// <summary>
        /// There is one int field for each equipment slot, and each starts at 0.
        /// </summary>
        public int Weapon, Helmet, Necklace, RightBracelet, Armour, LeftBracelet, RightRing, Shoes, LeftRing;
        public string GoldCost;
    }

    public class ActivityInfo
    {
        public int ID;
        public string Name;
        public int Type;
        public string Days;
        public string Times;
        public int Level;
        public string Explanation;
        public string Rule;
        public string Rewards;
    }
}
