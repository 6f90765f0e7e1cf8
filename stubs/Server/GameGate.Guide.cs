// Part of the server stand-in: the game gate's guide state (other players and NPCs near the character, inspecting players, the tutorial's progress, the WeChat icon, the companion's pick-up filter).
using System;
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.MyDrawing;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        // The residents' object ids on the map, given once each.
        public readonly Dictionary<string, uint> ResidentObjectIDs = new Dictionary<string, uint>();
        // The tutorial step each character has reached, by name; GuideEnd once it was closed.
        public const int GuideEnd = 17;
        // The operator's switch (TUTORIAL=1): characters enter with the tutorial until they end it.
        public bool Tutorial = Environment.GetEnvironmentVariable("TUTORIAL") == "1";
        public readonly Dictionary<string, int> GuideSteps = new Dictionary<string, int>();
        // The companion's pick-up filter each character saved, by name.
        public readonly Dictionary<string, C.PickUpSet> PickUpSettings = new Dictionary<string, C.PickUpSet>();

        public uint ResidentObjectID(string name)
        {
            if (!ResidentObjectIDs.TryGetValue(name, out uint id)) ResidentObjectIDs[name] = id = NewObjectID();
            return id;
        }
    }

    public sealed partial class GateConnection
    {
        // On entry the residents stand beside the start point, the map's NPCs and the characters in the game on it are shown (and it
        // to them), and with the tutorial on, a character that has not ended it goes on from its step.
        public void EnterGuide()
        {
            // The WeChat follow panel's top-bar icon is always on offer.
            Enqueue(new S.ActivityIcons { Icons = { "WXExchangeImage" }, DailyRankingKey = GameGate.DailyRankingKey });
            if (Gate.Tutorial && (!Gate.GuideSteps.TryGetValue(Character.CharacterName, out int step) || step != GameGate.GuideEnd)) Enqueue(new S.GuideStep { Index = Math.Max(1, step) });
            for (int i = 0; i < Gate.Residents.Count; i++)
            {
                SelectInfo r = Gate.Residents[i];
                Enqueue(new S.ObjectPlayer
                {
                    ObjectID = Gate.ResidentObjectID(r.CharacterName), Name = r.CharacterName, Level = r.Level, Class = r.Class, Gender = r.Gender,
                    Health = GameGate.MaxHealth, MaxHealth = GameGate.MaxHealth, Location = new Point(GameGate.StartLocation.X - 2 - i, GameGate.StartLocation.Y), Direction = MirDirection.Down,
                });
            }
            foreach (ClientNPCInfo npc in LoginWorld.NPCs.Where(n => n.MapIndex == MapIndex))
                Enqueue(new S.ObjectNPC { ObjectID = GameGate.NpcObjectID(npc.Index), NPCIndex = npc.Index });
            foreach (GateConnection c in Gate.InGame.Where(c => c != this && c.MapIndex == MapIndex))
            {
                Enqueue(c.MapPlayer());
                c.Enqueue(MapPlayer());
            }
        }

        private S.ObjectPlayer MapPlayer() => new S.ObjectPlayer
        {
            ObjectID = ObjectID, Name = Character.CharacterName, Level = Character.Level, Class = Character.Class, Gender = Character.Gender,
            Health = Health, MaxHealth = GameGate.MaxHealth, Location = Location, Direction = MirDirection.Down,
        };

        // Inspecting a player on the map: its name and level in the chat.
        public void Process(C.Inspect p)
        {
            if (Character == null) return;
            string name = Gate.ResidentObjectIDs.FirstOrDefault(x => x.Value == (uint)p.Index).Key;
            SelectInfo info = name == null ? Gate.InGame.FirstOrDefault(c => c.ObjectID == (uint)p.Index)?.Character : Gate.Character(name);
            Enqueue(new S.Chat { Text = info == null ? "该玩家不在附近." : info.CharacterName + "，等级" + info.Level, Type = MessageType.System });
        }

        // The companion's pick-up filter, kept as saved.
        public void Process(C.PickUpSet p)
        {
            if (Character != null) Gate.PickUpSettings[Character.CharacterName] = p;
        }

        // The step the tutorial has moved on to (or GuideEnd): kept until the tutorial has ended.
        public void Process(C.sendGuideToServer p)
        {
            if (Character == null || (Gate.GuideSteps.TryGetValue(Character.CharacterName, out int step) && step == GameGate.GuideEnd)) return;
            Gate.GuideSteps[Character.CharacterName] = p.GuideIndex;
        }
    }
}
