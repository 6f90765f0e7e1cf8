// A chat tab (a filtered view of the chat); Tabs lists the open ones.
using System.Collections.Generic;
using Client.Controls;

namespace Client.Scenes.Views
{
    public sealed class ChatTab : DXControl
    {
        public static List<ChatTab> Tabs = new List<ChatTab>();

        protected override void Awake()
        {
            base.Awake();
            Tabs.Add(this);
        }

        public void UpdateColours()
        {
            GameScene.Game?.ChatContentBox?.UpdateChatLables();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing) Tabs.Remove(this);
        }
    }
}
