// A player on the map; UserObject is the player's own character.
using System;
using System.Collections.Generic;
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
        public bool AutoAttack;
        public DateTime AttackTime, CombatTime, MoveTime;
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

        public void AttemptAction(ObjectAction action)
        {
            ActionQueue.Add(action);
            if (action.Action == MirAction.Attack) Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Attack { Direction = action.Direction });
            if (action.Action == MirAction.Moving) Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Walk { Direction = action.Direction });
            if (action.Action == MirAction.Spell)
                Client.Envir.CEnvir.Enqueue(new Library.Network.ClientPackets.Magic { MagicIndex = ((MagicInfo)action.Extra[0]).Index, Direction = action.Direction, TargetID = (MouseObject ?? MagicObject)?.ObjectID ?? 0 });
        }
    }
}
