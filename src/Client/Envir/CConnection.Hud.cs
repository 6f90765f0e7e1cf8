// Part of the game-gate connection: the HUD's packets (monsters, attack and pet modes, health and potions, death and revive, top-bar icons, marquee, steps, magics, teleports).
using System.Linq;
using Client.Controls;
using Client.Models;
using Client.Scenes;
using Library;
using UnityEngine;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public ResurrectionDialog ResurrectionBox;

        // A monster near the user appears on the map, named from the game data, in its own container (its images, bar and name),
        // with its maximum for the health bar (CurrentHP carries the health the gate reports).
        public void Process(S.ObjectMonster p)
        {
            GameScene scene = GameScene.Game;
            if (scene == null) return;
            MonsterObject monster = new MonsterObject
            {
                ObjectID = p.ObjectID, MonsterInfo = Globals.MonsterInfoList.Find(x => x.Index == p.MonsterIndex), CurrentHP = p.Health,
                CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y), Direction = p.Direction, MasterName = p.MasterName,
            };
            if (monster.MonsterInfo == null) return;
            monster.Image = monster.MonsterInfo.Image;
            monster.BodyLibrary = CEnvir.LibraryList[LibraryFile.Monster];
            monster.MonsterTrans = PoolManager.Instance.Get(PoolManager.Instance.TransformObj).transform;
            monster.MonsterTrans.SetParent(scene.MapControl.transform, false);
            scene.DataDictionary[p.ObjectID] = new ClientObjectData { MaxHealth = p.MaxHealth };
            monster.NameLabel = DXManager.InitObject<DXLabel>();
            monster.NameLabel.name = "MonsterName";
            monster.NameLabel.Parent = scene.MapControl;
            monster.Name = monster.MonsterInfo.MonsterName;
            scene.MapControl.Objects.Add(monster);
        }

        // The mode strip shows the mode the server keeps, named as its list names it.
        public void Process(S.AttackModeChanged p)
        {
            ModeDIalog box = GameScene.Game?.ModeBox;
            if (box == null) return;
            DXButton[] labels = { box.PeaceLabel, box.TeamLabel, box.GuildLabel, box.GoodEvilLabel, box.WholeLabel };
            box.AttackModeBtn.Label.Text = labels[(int)p.Mode].Label.Text;
            box.Visible = true;
        }

        public void Process(S.PetModeChanged p)
        {
            ModeDIalog box = GameScene.Game?.ModeBox;
            if (box == null) return;
            DXButton[] labels = { box.BothLabel, box.MoveLabel, box.AttackLabel, box.NoneLabel, box.PvPLabel };
            box.CompanionModeBtn.Label.Text = labels[(int)p.Mode].Label.Text;
            box.Visible = true;
        }

        // A blow the user takes counts as combat (the settings refuse a logout within 10 s of it).
        public void Process(S.UserStruck p)
        {
            if (MapObject.User == null) return;
            MapObject.User.CurrentHP = p.Health;
            MapObject.User.CombatTime = CEnvir.Now;
        }

        // The user's health on entry and after a potion, with its maximum.
        public void Process(S.UserHealth p)
        {
            if (GameScene.Game == null || MapObject.User == null) return;
            MapObject.User.CurrentHP = p.Health;
            GameScene.Game.DataDictionary[MapObject.User.ObjectID] = new ClientObjectData { MaxHealth = p.MaxHealth };
        }

        // The user's death drops its targets, so the revived user does not walk back to them.
        public void Process(S.UserDied p)
        {
            if (GameScene.Game == null || MapObject.User == null) return;
            MapObject.User.Dead = true;
            MapObject.User.CurrentHP = 0;
            MapObject.MouseObject = MapObject.MagicObject = MapObject.TargetObject = null;
            GameScene.Game.ChatContentBox.ReceiveChat(MessageAction.Death);
            if (ResurrectionBox == null || ResurrectionBox.IsDisposed)
            {
                ResurrectionBox = DXManager.InitObject<ResurrectionDialog>();
                ResurrectionBox.Parent = GameScene.Game;
            }
            ResurrectionBox.Visible = true;
        }

        public void Process(S.UserRevived p)
        {
            UserObject user = MapObject.User;
            if (user == null) return;
            user.Dead = false;
            user.CurrentHP = p.Health;
            user.Gold = p.Gold;
            user.CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y);
            if (ResurrectionBox != null && !ResurrectionBox.IsDisposed) ResurrectionBox.Visible = false;
        }

        // The open activities' icons show on the top bar (and in its activity panel).
        public void Process(S.ActivityIcons p)
        {
            TopButtonArrayDialog box = GameScene.Game?.TopButtonArrayBox;
            if (box == null) return;
            box.DailyRankingkey = p.DailyRankingKey;
            box.m_AutoAttack.gameObject.SetActive(true);
            foreach (DXImageControl icon in box.GetComponentsInChildren<DXImageControl>(true).Concat(box.ActivityView.GetComponentsInChildren<DXImageControl>(true)))
            {
                if (!p.Icons.Contains(icon.name)) continue;
                for (DXControl c = icon; c != null && c != box && c != box.ActivityView; c = c.Parent) c.Visible = true;
            }
        }

        public void Process(S.Marquee p)
        {
            GameScene.Game?.ViewPaomaBox?.ViewPaoma.AddMsg(p.Message, p.Type);
        }

        public void Process(S.ReviveFailed p)
        {
            DXMessageBox.Show(p.Message, "复活");
        }

        // A monster's health after a blow; its death drops the targets that point at it; the gate's removal takes it off the map.
        public void Process(S.ObjectHealth p)
        {
            MapObject ob = GameScene.Game?.MapControl.Objects.Find(x => x.ObjectID == p.ObjectID);
            if (ob != null) ob.CurrentHP = p.Health;
        }

        public void Process(S.ObjectDied p)
        {
            MapObject ob = GameScene.Game?.MapControl.Objects.Find(x => x.ObjectID == p.ObjectID);
            if (ob == null) return;
            ob.CurrentHP = 0;
            ob.Dead = true;
            if (MapObject.MouseObject == ob) MapObject.MouseObject = null;
            if (MapObject.MagicObject == ob) MapObject.MagicObject = null;
            if (MapObject.TargetObject == ob) MapObject.TargetObject = null;
            if (GameScene.Game.FocusObject == ob) GameScene.Game.FocusObject = null;
        }

        public void Process(S.ObjectRemove p)
        {
            GameScene.Game?.MapControl.Objects.Find(x => x.ObjectID == p.ObjectID)?.Remove();
            GameScene.Game?.DataDictionary.Remove(p.ObjectID);
        }

        // A teleport's answer (fly shoe or quest): the user stands at the place (and on the map) asked; the path it was following is done.
        public void Process(S.UserTeleported p)
        {
            GameScene scene = GameScene.Game;
            if (scene == null || MapObject.User == null) return;
            scene.MapControl.MapInfo = Globals.MapInfoList.Find(x => x.Index == p.MapIndex);
            MapObject.User.CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y);
            scene.MapControl.CurrentPath.Clear();
            scene.MapControl.AutoPath = false;
        }

        public void Process(S.TeleportFailed p)
        {
            GameScene.Game?.ReceiveChat(p.Message, MessageType.Hint);
        }

        public void Process(S.HudHint p)
        {
            GameScene.Game?.ReceiveChat(p.Message, MessageType.Hint);
        }

        // The gate's answer to a step: where the user now stands.
        public void Process(S.UserLocation p)
        {
            if (MapObject.User == null) return;
            MapObject.User.CurrentLocation = new Vector2Int(p.Location.X, p.Location.Y);
            MapObject.User.Direction = p.Direction;
        }

        // The character's magics on entry: the auto-combat tab's slots take the class's skill icons (as its tab button does), so the
        // skill bar puts the saved auto-combat choices on their keys; the skills window lists them.
        public void Process(S.UserMagics p)
        {
            if (GameScene.Game == null || MapObject.User == null) return;
            MapObject.User.Magics.Clear();
            GameScene.Game.ConfigBox.UpdateImgIndex();
            foreach (ClientUserMagic magic in p.Magics)
            {
                magic.Info = Globals.MagicInfoList.Find(x => x.Index == magic.Info.Index);
                if (magic.Info != null) MapObject.User.Magics[magic.Info] = magic;
            }
            GameScene.Game.MagicBarBox.UpdateIcons();
            GameScene.Game.MagicBox.UpdateMagics();
        }

        // A cast the gate took: its cooldown runs on the skill bar.
        public void Process(S.MagicCast p)
        {
            ClientUserMagic magic = MapObject.User?.Magics.Values.FirstOrDefault(x => x.Info.Index == p.MagicIndex);
            if (magic == null || GameScene.Game == null) return;
            magic.NextCast = CEnvir.Now.AddMilliseconds(p.Cooldown);
            GameScene.Game.MagicBarBox.SkillColdDown(magic.Info);
        }
    }
}
