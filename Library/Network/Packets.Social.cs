// Game-gate packets for social windows and activities: friends, daily activities, boss dungeons, titles.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    // Type: 1 friends, 2 applications, 3 block list (the tabs' UpdateFriend types).
    public sealed class FriendList : Packet { public int Type; public List<Friends> Friends = new List<Friends>(); }
    public sealed class FriendApplied : Packet { public string Name; }
    public sealed class ActivityList : Packet { public List<ActivityInfo> Infos = new List<ActivityInfo>(); }
    public sealed class BossCopyList : Packet { public List<ClientBossCopyInfo> Infos = new List<ClientBossCopyInfo>(); }
    // Titles: all of them with the handshake; a title's state (owned, worn) and the worn one; a title just gained.
    public sealed class TitleList : Packet { public List<TitleInfo> Infos = new List<TitleInfo>(); }
    public sealed class TitleState : Packet { public ClientTitleState State; public int Wear; }
    public sealed class NewTitle : Packet { public int ID; }
    // The character's gold and gold bars, with the florist's offers and after a purchase.
    // The next characters suggested for gifts.
    public sealed class FlowerGiftCharacters : Packet { public List<FlowerGiftListCharacter> CharacterList = new List<FlowerGiftListCharacter>(); }
    public sealed class FlowerPurse : Packet { public long Gold; public int GoldBars; }
}
