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

        public void Process(S.SelectFlowerList p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FlowList.Init(p);
        }

        public void Process(S.SelectFlowerGiftList p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FlowerGiftList.Init(p);
        }

        public void Process(S.FlowerPurse p)
        {
            if (Models.MapObject.User == null) return;
            Models.MapObject.User.Gold = p.Gold;
            Models.MapObject.User.GoldBar = p.GoldBars;
        }

        public void Process(S.FlowerGiftCharacters p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FlowerGiftList.ChangeCharacter(p.CharacterList);
        }

        public void Process(S.SelectFloristList p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FloristList.Init(p);
        }

        public void Process(S.GiftRecordFlower p)
        {
            GameScene.Game?.UIFlowerListBox.FlowerList.FlowerGiftList.GiftRecordViwe.Setdata(p);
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

        // Titles come with the handshake too: the title window builds its lists once, with the scene.
        public void Process(S.TitleList p)
        {
            Library.Globals.TitleInfoList = p.Infos;
            SingleInstance<TitleDataManager>.instance.Init(p.Infos);
        }

        public void Process(S.TitleState p)
        {
            SingleInstance<TitleDataManager>.instance.ChangeTitleState(p.State);
            SingleInstance<TitleDataManager>.instance.GetWearTitle(p.Wear);
            GameScene.Game?.UITitleBox?.uITitle?.ChangeWearTitle();
        }

        public void Process(S.NewTitle p)
        {
            SingleInstance<TitleDataManager>.instance.GetNewTitle(p.ID);
        }

        // The honour chart comes as the answer to its key (the top bar's ranking icon): the window shows it.
        public void Process(S.OpenHonorChart p)
        {
            UIHonourListDialog box = GameScene.Game?.honourListDialog;
            if (box == null) return;
            box.Visible = true;
            box.honourList.InitPanel(p);
        }

        public void Process(S.BossCopyList p)
        {
            SingleInstance<DungeonManager>.instance.Init(p.Infos);
        }
    }
}
