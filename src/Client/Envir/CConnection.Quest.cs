// Part of the game-gate connection: quests go to the quest manager, the tracker (UITaskWidgetBox) and the quest window (QuestTaskBox).
using Client.Scenes;
using Library.SystemModels;
using SingleInstance;
using S = Library.Network.ServerPackets;

namespace Client.Envir
{
    public sealed partial class CConnection
    {
        public void Process(S.QuestList p)
        {
            SingleInstance<QuestManager>.instance.Init(p.Quests);
            foreach (MainQuest quest in p.Quests) ShowQuest(quest);
        }

        public void Process(S.QuestChanged p)
        {
            SingleInstance<QuestManager>.instance.ChangeQuest(p.Quest);
            ShowQuest(p.Quest);
        }

        // A finished quest leaves the manager, the tracker and the window.
        public void Process(S.QuestRemoved p)
        {
            SingleInstance<QuestManager>.instance.MainQuestData.RemoveAll(x => x.Index == p.Index);
            GameScene game = GameScene.Game;
            if (game == null) return;
            game.UITaskWidgetBox.TaskWidget.Del((int)p.Index);
            game.QuestTaskBox.quest.Del((int)p.Index);
        }

        private static void ShowQuest(MainQuest quest)
        {
            GameScene game = GameScene.Game;
            if (game == null) return;
            game.UITaskWidgetBox.TaskWidget.Init(quest);
            game.QuestTaskBox.quest.Init(quest);
        }
    }
}
