// Packets the client sends to the login, select and game servers.
using System.Collections.Generic;
using Library.MyDrawing;

namespace Library.Network.ClientPackets
{
    // Login and select servers
    public sealed class GameChannels : Packet { public int Channels; }
    /// <summary>
    /// These classes hold only public fields; BaseConnection.ProcessPacket routes a packet by its
    /// exact type, so the connection that receives one needs a Process method taking that class.
    /// </summary>
    public sealed class Login : Packet { public string LoginID, Password, CheckSum; public int PlatFormID; }
    public sealed class SelectZone : Packet { public string LoginID; public int ServerID, SessionID, id; }
    public sealed class StartGame : Packet { public int SessionID, TOMKey; public string Name, LoginID; }
    /// <summary>
    /// No fields: the packet type alone is the request, as with the other empty classes here such
    /// as NPCClose and OneTouch.
    /// </summary>
    public sealed class Logout : Packet { }

    // Chat, rooms and social
    public sealed class Chat : Packet { public string Text; public MessageType type; public int Voice, second; }
    public sealed class OpenRoomChannel : Packet { }
    public sealed class CreateRoom : Packet { public string RoomName, RoomPassWord; }
    public sealed class JoinRoom : Packet { public int RoomIndex; public string RoomPassWord; }
    public sealed class ExitRoom : Packet { public int RoomIndex; }
    /// <summary>
    /// Gender is a MirGender, whose None is 99 rather than 2.
    /// </summary>
    public sealed class Inspect : Packet { public int Index; public string Name; public int Level; public MirGender Gender; }
    public sealed class UpdateFriend : Packet { public int Type; }
    public sealed class AddFriends : Packet { public string Name; }
    public sealed class ApplyFriends : Packet { public string Name; }
    public sealed class WithdrawFriends : Packet { public string Name; }
    public sealed class DeleteFriends : Packet { public string Name; }
    public sealed class DeleteBlack : Packet { public string Name; }
    public sealed class BlockAdd : Packet { public string Name; }
    public sealed class GroupInvite : Packet { public string Name; }
    public sealed class SearchforPlayer : Packet { public string Name; }
    public sealed class AgreeApplyJoinGuild : Packet { public int Index; }
    public sealed class RejectApplyJoinGuild : Packet { public int Index; }
    public sealed class JoinGuild : Packet { public string GuildName, PresidentName; }
    public sealed class GuildWar : Packet { public string GuildName; }

    // Character, map and NPCs
    public sealed class TownRevive : Packet { public bool IsCity; }
    /// <summary>
    /// Carries an AttackMode from Peace 0 to All 4.
    /// </summary>
    public sealed class ChangeAttackMode : Packet { public AttackMode Mode; }
    /// <summary>
    /// Carries a PetMode from Both 0 to PvP 4.
    /// </summary>
    public sealed class ChangePetMode : Packet { public PetMode Mode; }
    public sealed class PickUpSet : Packet
    {
        /// <summary>
        /// Every flag is a bool that starts false, so a new PickUpSet has all categories switched
        /// off until set.
        /// </summary>
        public bool Weapon, Armour, Helmet, Shield, Necklace, Bracelet, Ring, Shoes, Book, Meat, Consumable, ItemPart, DarkStone, System,
            Poison, Common, Superior, Elite, Torch, Nothing, Ore, Flower, Emblem;
    }
    /// <summary>
    /// ObjectID is unsigned, unlike the int indexes elsewhere in these packets.
    /// </summary>
    public sealed class NPCButton : Packet { public string Key; public int ButtonID; public uint ObjectID; public string Text; }
    public sealed class NPCClose : Packet { }
    public sealed class sendGuideToServer : Packet { public int GuideIndex; }
    public sealed class DailyTasks : Packet { }
    /// <summary>
    /// Point is a struct, so Location is never null and defaults to (0, 0).
    /// </summary>
    public sealed class TeleportQuest : Packet { public Point Location; public string FileName; }
    /// <summary>
    /// LinkInfo is a CellLinkInfo reference and stays null unless assigned, while Location defaults
    /// to (0, 0).
    /// </summary>
    public sealed class FlyingTeleport : Packet { public Point Location; public string FileName; public bool IsBigFly; public CellLinkInfo LinkInfo; }
    public sealed class BackPackItems : Packet { public int Index; }
    /// <summary>
    /// The cell is named by GridType and Solt; GridType defaults to None, which names no grid.
    /// </summary>
    public sealed class GetGam : Packet { public int ItemId, Count; public GridType GridType; public int Solt; }
    public sealed class ChangeTitle : Packet { public int TitleID; }

    // Forge
    public sealed class LockUp : Packet { public int index; public bool Lock; public GridType type; public int solt, Indexes, lockindex; }
    /// <summary>
    /// Like the other forge requests below, it names an item by GridType and Slot; an unset
    /// GridType is None (0).
    /// </summary>
    public sealed class selectStrengThen : Packet { public GridType GridType; public int Slot; }
    public sealed class StrengThening : Packet { public GridType GridType; public int Slot; }
    public sealed class WashingRefining : Packet { public GridType GridType; public int Slot, OperationType; }
    public sealed class selectGem : Packet { public GridType GridType; public int Slot; }
    /// <summary>
    /// Link is a CellLinkInfo that starts null, unlike the GridType and Slot pairs in the other
    /// forge requests.
    /// </summary>
    public sealed class MakeUpGem : Packet { public CellLinkInfo Link; }
    public sealed class OneTouch : Packet { }
    public sealed class selectGemInlay : Packet { public GridType GridType; public int Slot; }
    /// <summary>
    /// Besides the target slot and openSlot, it names a second item by useItemName and useItemSlot.
    /// </summary>
    public sealed class openHole : Packet { public GridType GridType; public int Slot, openSlot; public string useItemName; public int useItemSlot, OperationType; }
    public sealed class removeGem : Packet { public GridType GridType; public int Slot, holeSlot; }
    public sealed class ItemRecast : Packet { public GridType GridType; public int Slot, OperationType; }
    /// <summary>
    /// Material starts as an empty list, so entries can be added without creating it; index is a
    /// byte, 0 to 255.
    /// </summary>
    public sealed class Synthesis : Packet { public int EquidItem; public List<stuff> Material = new List<stuff>(); public byte index; }

    // Treasure hunt
    public sealed class OpenTreasure : Packet { public int Count, Gold; }
    /// <summary>
    /// OneClickReceive and FromSlot default to false and 0.
    /// </summary>
    public sealed class TreasureReceiveItems : Packet { public bool OneClickReceive; public int FromSlot; }
    public sealed class AllDelTreasureItems : Packet { }

    // Activities, welfare and shop
    public sealed class ActivityIcon : Packet { }
    public sealed class EnterActivity : Packet { public int activeID; }
    public sealed class ClickRankingActivity : Packet { }
    public sealed class GetReward : Packet { public int select; }
    public sealed class OpenPrize : Packet { }
    public sealed class ClickHotBloodedShacheng : Packet { }
    public sealed class ClickBossCopy : Packet { }
    public sealed class EnterBossCopy : Packet { public int Index; }
    public sealed class GetDailySignin : Packet { }
    public sealed class GetSignIn : Packet { }
    public sealed class GetEveryDayGiftBagId : Packet { }
    public sealed class GetEveryDayGiftBagRewark : Packet { public int EveryDayGiftBagId; }
    public sealed class GetEveryGify : Packet { }
    public sealed class BuyEveryGift : Packet { public int Id; }
    public sealed class GetGemGify : Packet { }
    public sealed class BuyGemGift : Packet { public int Id; }
    public sealed class DayQuota : Packet { }
    public sealed class TodayGiftRefresh : Packet { public int Count; }
    public sealed class PaySelect : Packet { public string appproductID, cName; public int Type; }
    public sealed class BuyGiftBag : Packet { public int index, Recharge; }
    public sealed class GetInvestment : Packet { public int Type; }
    public sealed class GetInvestmentInfo : Packet { }
    public sealed class GetInvestmentInfoId : Packet { public int Id; }
    public sealed class GetPrivilege : Packet { public int Type; }
    public sealed class GetPrivilegeInfo : Packet { }
    public sealed class GetPrivilegeInfoId : Packet { public int Id; }
    public sealed class GetOnlineId : Packet { }
    public sealed class GetOnlineReward : Packet { public int onlineId; }
    public sealed class GetVIPGiftBag : Packet { }
    public sealed class GetVipGiftBagId : Packet { public int Id; }
    public sealed class GetGiftBuilder : Packet { public string code; }
    /// <summary>
    /// IsAll defaults to false.
    /// </summary>
    public sealed class DrawRedPacket : Packet { public int Id; public bool IsAll; }
    /// <summary>
    /// Id is a ushort, 0 to 65535, while Amount is an int.
    /// </summary>
    public sealed class Withdrawal : Packet { public ushort Id; public int Amount; }
    public sealed class SetZFBLogin : Packet { public string ZFBLogin, Name; }

    // Flowers
    public sealed class SelectFlowerList : Packet { }
    public sealed class SelectFlowerGiftList : Packet { }
    public sealed class SelectFloristList : Packet { }
    /// <summary>
    /// ID is a byte, the same type as FloristList.Index, so it holds 0 to 255.
    /// </summary>
    public sealed class BuyFlower : Packet { public byte ID; }
    public sealed class GiveFlower : Packet { public string Name; public int Count; }
    public sealed class Changebatch : Packet { }
    public sealed class GiftRecordFlowe : Packet { }
    public sealed class RewardRecordFlower : Packet { }
}
