// A player on the map; UserObject is the player's own character.
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Envir;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.SystemModels;

namespace Client.Models
{
    public class PlayerObject : MapObject
    {
        public MirClass Class;
        public MirGender Gender;
        public int Level;
        public HorseType Horse;
        public override void NameChanged() { base.NameChanged(); if (NameLabel != null) NameLabel.MouseClick += (o, e) => { MouseObject = this; if (Client.Scenes.GameScene.Game?.PlayerBox != null) Client.Scenes.GameScene.Game.PlayerBox.Player = this; }; }

        public PlayerObject()
        {
            Race = ObjectType.Player;
        }

        public override void SetAnimation(ObjectAction action)
        {
            CurrentAction = action.Action;
            if (!Frames.TryGetValue(CurrentAnimation, out CurrentFrame))
                CurrentFrame = Frame.EmptyFrame;
        }
    }

    public sealed class UserObject : PlayerObject
    {
        public const int AttackDelay = 800, PotionDelay = 1000;
        public bool AutoAttack;
        public DateTime AttackTime, CombatTime, MoveTime, PotionTime;
        public Dictionary<MagicInfo, ClientUserMagic> Magics = new Dictionary<MagicInfo, ClientUserMagic>();
        private long _Gold;
        // The HUD strip shows the gold the user has.
        public long Gold
        {
            get { return _Gold; }
            set
            {
                _Gold = value;
                Client.UserModels.BullionDialog box = Client.Scenes.GameScene.Game?.BullionBox;
                if (box == null) return;
                box.GoldLabel.Text = value.ToString();
                box.GoldImg.Visible = box.GoldLabel.Visible = true;
            }
        }
        public int GoldBar, Fame, VipLevel;
        public long SoleID;
        public string GuildRank = string.Empty, CreateTime = string.Empty;
        public List<ObjectAction> ActionQueue = new List<ObjectAction>();

        // An attack or a cast counts as combat (the settings refuse a logout within 10 s of it).
        public void AttemptAction(ObjectAction action)
        {
            ActionQueue.Add(action);
            if (action.Action == MirAction.Attack || action.Action == MirAction.Spell) CombatTime = Client.Envir.CEnvir.Now;
            if (action.Action == MirAction.Attack) Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Attack { Direction = action.Direction });
            if (action.Action == MirAction.Moving) Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Walk { Direction = action.Direction });
            if (action.Action == MirAction.Harvest) Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Harvest { Direction = action.Direction });
            if (action.Action == MirAction.Spell)
                Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Magic { MagicIndex = ((MagicInfo)action.Extra[0]).Index, Direction = action.Direction, TargetID = (MouseObject ?? MagicObject)?.ObjectID ?? 0 });
        }

        // The user goes to its target (the one chosen; with auto-attack on, else the nearest monster; a corpse the monster
        // window collects from) and acts on it when next to it. A player is struck only when forced (the attack button's Shift).
        public void ProcessTarget(MapControl map)
        {
            GameScene game = GameScene.Game;
            if (AutoAttack && !map.CanAttack(TargetObject))
                MouseObject = MagicObject = TargetObject = map.Objects.Where(x => x.Race == ObjectType.Monster && map.CanAttack(x))
                    .OrderBy(Distance).FirstOrDefault();
            MonsterObject corpse = game.MonsterBox.IsHarvest && game.MonsterBox.Monster != null && game.MonsterBox.Monster.Dead ? game.MonsterBox.Monster : null;
            MapObject target = corpse ?? TargetObject;
            if (corpse == null && (!map.CanAttack(target) || target.Race == ObjectType.Player && !CEnvir.Shift)) return;
            // With auto-attack on, the auto-combat tab's skills are cast at it as they come off cooldown.
            ClientUserMagic magic = corpse == null && AutoAttack ? game.MagicSpellKey.Keys.FirstOrDefault(x => CEnvir.Now >= x.NextCast) : null;
            MirDirection direction = MapControl.DirectionTo(CurrentLocation, target.CurrentLocation);
            if (magic == null && Distance(target) > 1)
            {
                if (CEnvir.Now < MoveTime) return;
                MoveTime = CEnvir.Now.AddMilliseconds(MapControl.MoveDelay);
                AttemptAction(new ObjectAction(MirAction.Moving, direction, CurrentLocation));
                return;
            }
            if (CEnvir.Now < AttackTime) return;
            AttackTime = CEnvir.Now.AddMilliseconds(AttackDelay);
            if (magic != null) game.UseMagic(game.MagicSpellKey[magic]);
            else AttemptAction(new ObjectAction(corpse != null ? MirAction.Harvest : MirAction.Attack, direction, CurrentLocation));
            if (corpse != null) game.MonsterBox.IsHarvest = false;
        }

        private int Distance(MapObject ob)
        {
            return Functions.Distance(Helpers.instance.PointTurn(CurrentLocation), Helpers.instance.PointTurn(ob.CurrentLocation));
        }

        // Auto potions: below the auto-potion tab's percent of its maximum HP, the user uses the chosen potion if the bag holds it.
        public void ProcessPotions()
        {
            GameScene game = GameScene.Game;
            if (Dead || Config.BloodDrugIndex <= 0 || CEnvir.Now < PotionTime || !game.DataDictionary.TryGetValue(ObjectID, out ClientObjectData data)
                || CurrentHP * 100 >= data.MaxHealth * Config.BloodDrugSlider) return;
            Client.Controls.DXItemCell cell = game.InventoryBox.Grid.Grid.FirstOrDefault(c => c.Item?.Info != null && c.Item.Info.Index == Config.BloodDrugIndex);
            if (cell == null) return;
            PotionTime = CEnvir.Now.AddMilliseconds(PotionDelay);
            CEnvir.Enqueue(new Library.Network.ClientPackets.ItemUse { Link = new CellLinkInfo { GridType = GridType.Inventory, Slot = cell.Slot, Count = 1 } });
        }
    }
}
