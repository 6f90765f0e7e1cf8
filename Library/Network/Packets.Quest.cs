// Game-gate packets for quests: the character's quests for the tracker and the quest window, a quest changed or finished.
using System.Collections.Generic;
using Library.SystemModels;

namespace Library.Network.ServerPackets
{
    public sealed class QuestList : Packet { public List<MainQuest> Quests = new List<MainQuest>(); }
    public sealed class QuestChanged : Packet { public MainQuest Quest; }
    public sealed class QuestRemoved : Packet { public uint Index; }
}
