// Game-gate packets for the in-game HUD: monsters, modes, health, death and revive, marquee, activity icons, steps, magics, teleports.
using System.Collections.Generic;
using Library.MyDrawing;

namespace Library.Network.ServerPackets
{
    public sealed class AttackModeChanged : Packet { public AttackMode Mode; }
    public sealed class PetModeChanged : Packet { public PetMode Mode; }
    public sealed class UserStruck : Packet { public int Damage, Health; }
    /// <summary>
    /// UserDied has no members, so its body is just the 4-byte type id and its length prefix reads
    /// 4.
    /// </summary>
    public sealed class UserDied : Packet { }
    /// <summary>
    /// Wire order: Gold, Health, Location, RevivesLeft.
    /// </summary>
    public sealed class UserRevived : Packet { public Point Location; public int Health, RevivesLeft; public long Gold; }
    public sealed class ReviveFailed : Packet { public string Message; }
    /// <summary>
    /// DailyRankingKey is written before Icons, and a null key costs one false byte.
    /// </summary>
    public sealed class ActivityIcons : Packet { public List<string> Icons = new List<string>(); public string DailyRankingKey; }
    /// <summary>
    /// MasterName may be null and carries a presence flag. Members go Direction, Health, Location,
    /// MasterName, MaxHealth, MonsterIndex, ObjectID.
    /// </summary>
    public sealed class ObjectMonster : Packet { public uint ObjectID; public int MonsterIndex, Health, MaxHealth; public Point Location; public MirDirection Direction; public string MasterName; }
    public sealed class Marquee : Packet { public string Message; public MessageType Type; }
    /// <summary>
    /// Health is written before ObjectID.
    /// </summary>
    public sealed class ObjectHealth : Packet { public uint ObjectID; public int Health; }
    public sealed class ObjectDied : Packet { public uint ObjectID; }
    public sealed class ObjectRemove : Packet { public uint ObjectID; }
    public sealed class UserHealth : Packet { public int Health, MaxHealth; }
    public sealed class UserTeleported : Packet { public int MapIndex; public Point Location; }
    public sealed class TeleportFailed : Packet { public string Message; }
    public sealed class HudHint : Packet { public string Message; }
    public sealed class UserMagics : Packet { public List<ClientUserMagic> Magics = new List<ClientUserMagic>(); }
    /// <summary>
    /// Cooldown is written before MagicIndex.
    /// </summary>
    public sealed class MagicCast : Packet { public int MagicIndex, Cooldown; }
    /// <summary>
    /// Direction is written before Location.
    /// </summary>
    public sealed class UserLocation : Packet { public Point Location; public MirDirection Direction; }
}

namespace Library.Network.ClientPackets
{
    /// <summary>
    /// Every ClientPackets class sorts by full name before every ServerPackets class, so client
    /// packets take the lower type ids.
    /// </summary>
    public sealed class Attack : Packet { public MirDirection Direction; }
    public sealed class Walk : Packet { public MirDirection Direction; }
    /// <summary>
    /// Wire order: Direction, MagicIndex, TargetID.
    /// </summary>
    public sealed class Magic : Packet { public int MagicIndex; public MirDirection Direction; public uint TargetID; }
    public sealed class Harvest : Packet { public MirDirection Direction; }
}
