// The game connection's chat and voice-room handlers.
using Client.Models;
using Client.Scenes;
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        // Once the user is in the game, the voice SDK starts (keyed by the user's id) so voice messages can be recorded.
        public override void Process()
        {
            base.Process();
            if (GameScene.Game?.User == null) return;
            GMESDKManager gme = MonoSingleInstanceDontDestroy<GMESDKManager>.instance;
            if (string.IsNullOrEmpty(gme.OpenID)) gme.InitSDK((int)GameScene.Game.User.ObjectID);
        }

        public void Process(S.Chat p)
        {
            GameScene.Game?.ChatContentBox?.ReceiveChat(p.Text, p.Type, p.Voice, p.Second);
        }

        public void Process(S.RoomList p)
        {
            if (GameScene.Game?.ChatContentBox == null) return;
            ChannelRoomListDataManager.instance.Update(p);
        }

        // The room's members, as the gate has them; the voice SDK enters the room the first time.
        public void Process(S.RoomEntered p)
        {
            if (GameScene.Game?.ChatContentBox == null || MapObject.User == null) return;
            GMESDKManager gme = MonoSingleInstanceDontDestroy<GMESDKManager>.instance;
            GameScene.Game.ChatContentBox.Room.Room.Init(p.Info);
            if (!gme.IsRoomEnter()) gme.JoinRoom(p.Info.Index.ToString());
        }

        public void Process(S.RoomLeft p)
        {
            GameScene.Game?.ChatContentBox?.Room.DelRoom(p.Name);
        }
    }
}
