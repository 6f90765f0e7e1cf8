// Part of the server stand-in: the character's bag, kept by the gate per character and sent on entry.
using System.Collections.Generic;
using System.Linq;
using Library;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        public const int InventorySize = 40;
        // The bags by character index; a new character starts with a stack of small healing potions.
        public readonly Dictionary<int, ClientUserItem[]> Inventories = new Dictionary<int, ClientUserItem[]>();
    }

    public sealed partial class GateConnection
    {
        public ClientUserItem[] Inventory
        {
            get
            {
                if (!Gate.Inventories.TryGetValue(Character.CharacterIndex, out ClientUserItem[] items))
                {
                    Gate.Inventories[Character.CharacterIndex] = items = new ClientUserItem[GameGate.InventorySize];
                    items[0] = new ClientUserItem { Index = 3, InfoIndex = 2, Count = 10 };
                }
                return items;
            }
        }

        public void SendInventory()
        {
            Enqueue(new S.InventoryItems { Items = Inventory.Select((item, slot) => item == null ? null : new ClientUserItem { Index = item.Index, InfoIndex = item.InfoIndex, Count = item.Count, Slot = slot }).Where(i => i != null).ToList() });
        }
    }
}
