// Part of the game-gate connection: the social and activity windows' packets (friends, player search, daily activities, boss dungeons).
using Client.Scenes;
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.FriendList p)
        {
            FriendsDialog box = GameScene.Game?.FriendsBox;
            if (box == null) return;
            if (p.Type == 1) box.UpdateFriends(p.Friends);
            else if (p.Type == 2) box.UpdateApplyFriends(p.Friends);
            else box.UpdateBlock(p.Friends);
        }

        // Someone asks to be a friend: the request icon shows on the HUD strip.
        public void Process(S.FriendApplied p)
        {
            if (GameScene.Game?.BullionBox != null) GameScene.Game.BullionBox.ApplyFriedsImg.Visible = true;
        }

        public void Process(S.SearchforPlayer p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FlowerGiftList.SearchforPlayersView.Setdata(p);
        }

        // The daily activities come with the gate's handshake, before the game scene builds its activity window.
        public void Process(S.ActivityList p)
        {
            SingleInstance<ActivityDataManager>.instance.Init(p.Infos);
        }

        public void Process(S.activeOpen p)
        {
            SingleInstance<ActivityDataManager>.instance.ActivityOpen(p);
        }

        public void Process(S.BossCopyList p)
        {
            SingleInstance<DungeonManager>.instance.Init(p.Infos);
        }
    }
}
