// The game connection's chat and voice-room handlers.
using Client.Scenes;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.Chat p)
        {
            GameScene.Game?.ChatContentBox?.ReceiveChat(p.Text, p.Type, p.Voice, p.Second);
        }
    }
}
