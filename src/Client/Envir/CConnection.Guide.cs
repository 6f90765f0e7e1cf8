// Part of the game-gate connection: the guide area's packets (other players and NPCs near the user, the tutorial step).
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // Another player near the user appears on the map, with its health for the player frame.
        public void Process(S.ObjectPlayer p)
        {
            GameScene scene = GameScene.Game;
            if (scene == null) return;
            PlayerObject player = new PlayerObject
            {
                ObjectID = p.ObjectID, Class = p.Class, Gender = p.Gender, Level = p.Level, CurrentHP = p.Health,
                CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y), Direction = p.Direction,
            };
            scene.DataDictionary[p.ObjectID] = new ClientObjectData { Health = p.Health, MaxHealth = p.MaxHealth };
            player.NameLabel = DXManager.InitObject<DXLabel>();
            player.NameLabel.name = "PlayerName";
            player.NameLabel.Parent = scene.MapControl;
            player.Name = p.Name;
            scene.MapControl.Objects.Add(player);
        }

        // An NPC on the user's map, named and placed by its entry in the game data: a tap on it talks to it.
        public void Process(S.ObjectNPC p)
        {
            GameScene scene = GameScene.Game;
            NPCInfo info = Globals.NPCInfoList.Find(x => x.Index == p.NPCIndex);
            if (scene == null || info == null) return;
            NPCObject npc = new NPCObject { ObjectID = p.ObjectID, NPCInfo = info, CurrentLocation = new Vector2Int(info.Location.X, info.Location.Y) };
            npc.NameLabel = DXManager.InitObject<DXLabel>();
            npc.NameLabel.name = "NPCName";
            npc.NameLabel.Parent = scene.MapControl;
            npc.NameLabel.MouseClick += (o, e) => CEnvir.Enqueue(new Library.Network.ClientPackets.NPCButton { Key = "@MAIN", ObjectID = npc.ObjectID });
            npc.Name = info.NPCName;
            scene.MapControl.Objects.Add(npc);
        }

        // The tutorial shows the step the gate names, with the steps read from the game data the first time.
        public void Process(S.GuideStep p)
        {
            GuideDialog box = GameScene.Game?.GuideBox;
            if (box == null) return;
            if (GuideManagers.instance.GuideData.Count == 0) GuideManagers.instance.Init();
            box.Index = p.Index;
        }
    }
}
