// The shared game library's enums (values the client and server use).
using System;
using System.ComponentModel;

namespace Library
{
    /// <summary>
    /// Members take values 0 to 11 in order (Standing 0, Spawn 11), so inserting a member shifts
    /// the number of every later one.
    /// </summary>
    public enum MirAction { Standing, Moving, Attack, Attack1, Attack2, Attack3, Spell, Harvest, Struck, Die, Dead, Spawn }

    /// <summary>
    /// Eight directions clockwise from Up, valued 0 to 7: one clockwise step is (d + 1) % 8, so
    /// Left 6 becomes UpLeft 7 and UpLeft 7 wraps to Up 0; the opposite direction is (d + 4) % 8,
    /// e.g. Up 0 to Down 4.
    /// </summary>
    public enum MirDirection { Up, UpRight, Right, DownRight, Down, DownLeft, Left, UpLeft }

    public enum MirAnimation
    {
        Standing, Walking, Attack1, Attack2, Attack3, MagicAttack, MagicAttack1, MagicAttack2, MagicAttack3,
        Struck, Harvest, Die, DeadIdle, Skeleton, Revive, Appearance, Special, Standing1, MoKang
    }

    /// <summary>
    /// None is 0, so a MonsterImage field left at its default names no entry; the same holds for
    /// MagicType and HorseType.
    /// </summary>
    public enum MonsterImage
    {
        None, 虹魔教主_变服融合1, 虹魔教主_变服融合2_不动, 恶虹勇士, 抗神熔杀者, 虹魔教主, 霸涅流璃, 冥虹神龙, 骷髅炎魔, 忧心恶魔, 红月魔尊, 骷髅坦克精英
    }

    public enum BuffType { None, Invincibility }

    public enum MagicType
    {
        None, 毒术_飞行毒镖爆炸, 钢铠阵_被弹飞击打1级, 钢铠阵_被弹飞击打2级, 钢铠阵_被弹飞击打3级, 六道轮回, 灵波万丈开_被弹飞击打1级, 灵波万丈开_被弹飞击打2级
    }

    public enum Element { None }

    public enum ObjectType { None, Player, Monster, NPC }

    public enum HorseType
    {
        None, 褐色马, 白马, 赤兔马, 黑色战马, 白色独角兽, 红色独角兽, 熊猫, 玄武, 龙虾, 凤凰, 老虎, 蛮牛, 美人鱼, 剑齿虎, 獠牙野猪王, 孔雀, 白虎, 豹王, 白狮, 麒麟, 龙王
    }

    /// <summary>
    /// The labels are System.ComponentModel.DescriptionAttribute values on each member's field; the
    /// four classes are 0 to 3 and None jumps to 99, so the numbers are not contiguous.
    /// </summary>
    public enum MirClass
    {
        [Description("战士")] Warrior,
        [Description("法师")] Wizard,
        [Description("道士")] Taoist,
        [Description("刺客")] Assassin,
        [Description("无")] None = 99
    }

    /// <summary>
    /// Male 0 and Female 1 are contiguous; None sits apart at 99 like MirClass.None.
    /// </summary>
    public enum MirGender { Male, Female, None = 99 }

    /// <summary>
    /// None is 0 and has no label; One to Twelve are 1 to 12 and each label is the F-key with the
    /// same number, so Seven is 7 and reads "F7".
    /// </summary>
    public enum SpellKey
    {
        None,
        [Description("F1")] One, [Description("F2")] Two, [Description("F3")] Three, [Description("F4")] Four,
        [Description("F5")] Five, [Description("F6")] Six, [Description("F7")] Seven, [Description("F8")] Eight,
        [Description("F9")] Nine, [Description("F10")] Ten, [Description("F11")] Eleven, [Description("F12")] Twelve
    }

    public enum LibraryFile
    {
        None, ArmourOld, ArrowQ, CNewUI000, ChrSel, CommonText, CustomUI, CustomUI2, DXC, DxFlowerList, DxItemIcon, Equip, ExItemImages,
        Game, GameInter, GameInter1, Horse, Interface, Interface1, Interface2, Interface3, ItemInfo, ItemOwnIcon, MapAtt, Monster,
        Monster8, Monster12, Monster14, Mounts, NewInterface, PetTail, Prguse, ProgUse, ProgramUseItems, UI3, VIP
    }

    public enum MessageType
    {
        Normal, Shout, WhisperIn, GMWhisperIn, WhisperGMIn, WhisperOut, Group, Global, Hint, System, Announcement, Announcement2,
        Combat, Guild, Observer, Local, Loot
    }

    public enum MessageAction { None, Death }

    /// <summary>
    /// Each member carries a Description label, unlike MessageType; Local is 0, the default.
    /// </summary>
    public enum ChatMode
    {
        [Description("本地")] Local,
        [Description("私聊")] Whisper,
        [Description("组队")] Group,
        [Description("行会")] Guild,
        [Description("喊话")] Shout,
        [Description("全服")] Global,
        [Description("观察")] Observer
    }

    /// <summary>
    /// Exp is an alias with the same value as Experience (2) and takes no number of its own, so
    /// ItemPart continues at 3.
    /// </summary>
    public enum ItemEffect { None, Gold, Experience, Exp = Experience, ItemPart, Currency, Scroll }

    /// <summary>
    /// Powers of two combine: Worthless | Refinable is 3, and ToString on 3 gives "Worthless,
    /// Refinable"; None, 0, means no flag.
    /// </summary>
    [Flags]
    public enum UserItemFlags { None = 0, Worthless = 1, Refinable = 2 }

    public enum RankType { Member, Creator }

    /// <summary>
    /// Armor and Boots are aliases of Armour (3) and Shoes (8); numbering continues after each, so
    /// Helmet is 4, Poison is 9 and the last member, 物品, is 17.
    /// </summary>
    public enum ItemType
    {
        Nothing, Consumable, Weapon, Armour, Armor = Armour, Helmet, Necklace, Bracelet, Ring, Shoes, Boots = Shoes, Poison, Belt, Mount, Mask,
        Bow, Gem, Adornment, OpenHole, 物品
    }

    /// <summary>
    /// None is 0, so a GridType field left unset names no grid.
    /// </summary>
    public enum GridType { None, Inventory, Equipment, Storage, TreasureDepot }

    public enum NPCDialogType
    {
        None, Buy, Sell, Repair, RefinementStone, Refine, RefineRetrieve, MasterRefine, CompanionStorage, WeddingRing, ItemFragment,
        AccessoryUpgrade, AccessoryLevel, AccessoryReset, WeaponCraft
    }

    /// <summary>
    /// Stats.GetFormat treats Min and Max specially; None, Default and Time are formatted as one
    /// value.
    /// </summary>
    public enum StatType { None, Default, Min, Max, Time }

    /// <summary>
    /// Stats.GetFormat finds each member's StatDescription through the member's field name, so the
    /// attribute decides how the stat prints; both members of a Min/Max pair name the same MinStat
    /// and MaxStat, and the Min member prints the range for both.
    /// </summary>
    public enum Stat
    {
        [StatDescription(Title = "等级", Mode = StatType.Default)] Level,
        [StatDescription(Title = "生命值", Mode = StatType.Default)] HP,
        [StatDescription(Title = "魔法值", Mode = StatType.Default)] MP,
        [StatDescription(Title = "生命值", Mode = StatType.Default)] MaxHP,
        [StatDescription(Title = "魔法值", Mode = StatType.Default)] MaxMP,
        [StatDescription(Title = "魔法值", Mode = StatType.Default)] MaxMana,
        /// <summary>
        /// MinStat and MaxStat can name members of this same enum because attribute arguments
        /// accept enum constants; MinAC names itself as MinStat.
        /// </summary>
        [StatDescription(Title = "防御", Mode = StatType.Min, MinStat = MinAC, MaxStat = MaxAC)] MinAC,
        [StatDescription(Title = "防御", Mode = StatType.Max, MinStat = MinAC, MaxStat = MaxAC)] MaxAC,
        [StatDescription(Title = "魔御", Mode = StatType.Min, MinStat = MinMR, MaxStat = MaxMR)] MinMR,
        [StatDescription(Title = "魔御", Mode = StatType.Max, MinStat = MinMR, MaxStat = MaxMR)] MaxMR,
        [StatDescription(Title = "魔御", Mode = StatType.Default)] MaxMAC,
        [StatDescription(Title = "攻击", Mode = StatType.Min, MinStat = MinDC, MaxStat = MaxDC)] MinDC,
        [StatDescription(Title = "攻击", Mode = StatType.Max, MinStat = MinDC, MaxStat = MaxDC)] MaxDC,
        [StatDescription(Title = "魔法", Mode = StatType.Min, MinStat = MinMC, MaxStat = MaxMC)] MinMC,
        [StatDescription(Title = "魔法", Mode = StatType.Max, MinStat = MinMC, MaxStat = MaxMC)] MaxMC,
        [StatDescription(Title = "道术", Mode = StatType.Min, MinStat = MinSC, MaxStat = MaxSC)] MinSC,
        [StatDescription(Title = "道术", Mode = StatType.Max, MinStat = MinSC, MaxStat = MaxSC)] MaxSC,
        [StatDescription(Title = "物理", Mode = StatType.Min, MinStat = PhysicsLow, MaxStat = PhysicsHigh)] PhysicsLow,
        [StatDescription(Title = "物理", Mode = StatType.Max, MinStat = PhysicsLow, MaxStat = PhysicsHigh)] PhysicsHigh,
        [StatDescription(Title = "魔法", Mode = StatType.Min, MinStat = MagicLow, MaxStat = MagicHigh)] MagicLow,
        [StatDescription(Title = "魔法", Mode = StatType.Max, MinStat = MagicLow, MaxStat = MagicHigh)] MagicHigh,
        [StatDescription(Title = "道术", Mode = StatType.Min, MinStat = SCLow, MaxStat = SCHigh)] SCLow,
        [StatDescription(Title = "道术", Mode = StatType.Max, MinStat = SCLow, MaxStat = SCHigh)] SCHigh,
        [StatDescription(Title = "自然", Mode = StatType.Min, MinStat = NatureLow, MaxStat = NatureHigh)] NatureLow,
        [StatDescription(Title = "自然", Mode = StatType.Max, MinStat = NatureLow, MaxStat = NatureHigh)] NatureHigh,
        [StatDescription(Title = "灵魂", Mode = StatType.Min, MinStat = SoulLow, MaxStat = SoulHigh)] SoulLow,
        [StatDescription(Title = "灵魂", Mode = StatType.Max, MinStat = SoulLow, MaxStat = SoulHigh)] SoulHigh,
        [StatDescription(Title = "准确", Mode = StatType.Default)] Accuracy,
        [StatDescription(Title = "敏捷", Mode = StatType.Default)] Agility,
        [StatDescription(Title = "攻击速度", Mode = StatType.Default)] AttackSpeed,
        [StatDescription(Title = "反弹伤害", Mode = StatType.Default)] ReflectDamage,
        [StatDescription(Title = "魔力", Mode = StatType.Default)] Magic,
        [StatDescription(Title = "负重", Mode = StatType.Default)] MaxBagWeight
    }

    /// <summary>
    /// Limited to fields, which is what enum members are; Default-mode stats leave MinStat and
    /// MaxStat at Stat.Level, value 0, and GetFormat never reads them for those stats.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StatDescription : Attribute
    {
        public string Title;
        public StatType Mode;
        public Stat MinStat;
        public Stat MaxStat;
    }

    /// <summary>
    /// Peace 0 to All 4; ChangeAttackMode carries this value.
    /// </summary>
    public enum AttackMode { Peace, Team, Guild, Good, All }

    public enum PetMode { Both, MoveOnly, AttackOnly, None, PvP }

    /// <summary>
    /// Values 0 to 5 in order, the last member, 坐骑, being 5.
    /// </summary>
    public enum EquipmentSlot { Weapon, Armour, Helmet, Necklace, Shoes, 坐骑 }

    public enum BonusType { None, Invitation }

    /// <summary>
    /// close is 0, so a default ServerState is close.
    /// </summary>
    public enum ServerState { close, smoothness, busy, full }

    public enum ReceiveStatus { ReceiveSuccess, CanReceive, NotReceive }

    public enum ReceiveType { None }

    public enum VipType { None }

    /// <summary>
    /// In each result enum here Disabled is 0 and Success is last, so a result left at its default
    /// reads as Disabled, and adding a member before Success changes Success's number.
    /// </summary>
    public enum LoginResult { Disabled, BadEmail, BadPassword, WrongEmail, NotActivated, WrongPassword, Banned, AlreadyLoggedIn, ResetNeeded, Administrator, Success }

    public enum NewAccountResult { Disabled, BadEMail, BadPassword, BadRealName, ExistingAccount, UseInviteEMail, InvalidInviteEMail, InviterNotActivated, Success }

    public enum ChangePasswordResult { Disabled, BadEMail, BadCurrentPassword, BadNewPassword, WrongEmail, NotActivated, WrongPassword, Banned, Success }

    // Two name sets are in use (login and select connections): the aliases share values.
    public enum DisconnectReason
    {
        /// <summary>
        /// Values run Unknown 0, TimedOut 1, WrongVersion 2, ServerClosing 3, AnotherUser 4,
        /// AnAdministrator 5, Banned 6, ServerCrashed 7; BaseConnection.Process sends TimedOut.
        /// </summary>
        Unknown, TimedOut, WrongVersion, ServerClosing, AnotherUser, AccountLoggedIn = AnotherUser, AnAdministrator, AdminLoggedIn = AnAdministrator,
        Banned, ServerCrashed, Crashed = ServerCrashed
    }

    public enum NewCharacterResult { Disabled, BadName, InvalidHairType, InvalidHairColour, InvalidArmourColour, InvalidGender, InvalidClass, ClassDisabled, MaxCharacters, AlreadyExists, Success }

    public enum DeleteCharacterResult { Disabled, Deleted, NotFound, Success }

    public enum StartGameResult { Disabled, Deleted, Delayed, NoGate, Success }

    public enum RequiredType { Level, MaxLevel }

    /// <summary>
    /// One bit per class: for a MirClass c from 0 to 3 the bit is 1 &lt;&lt; c, so Taoist 2 gives
    /// 4; All is 15, the OR of all four, and (required &amp; bit) != 0 tests one class.
    /// </summary>
    public enum RequiredClass { None = 0, Warrior = 1, Wizard = 2, Taoist = 4, Assassin = 8, All = 15 }

    /// <summary>
    /// No member is 0, so default(RequiredGender) matches no name; Male 1 and Female 2 are 1
    /// &lt;&lt; MirGender value, and None is 3, the same number as Male | Female.
    /// </summary>
    public enum RequiredGender { Male = 1, Female = 2, None = 3 }

    public enum Rarity { Common, Superior, Elite }
}
