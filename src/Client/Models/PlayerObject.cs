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
        public DateTime AttackTime, CombatTime;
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
        }
    }
}
