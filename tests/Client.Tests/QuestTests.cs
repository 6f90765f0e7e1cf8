/*
 * Drives the quest tracker and the quest window against the harness server: entering the game,
 * then clicking tracker rows to talk, walk a kill path, teleport and take the daily task. Rows
 * counts objects with a given name under every root, inactive ones included, so a row that is only
 * hidden still counts. The tests wait for counts of zero or one to see rows removed or added.
 * Server-side state is read from the GateConnection that EnterGame returns, and client-side state
 * from GameScene.Game.
 */
using System.Linq;
using Client.Controls;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class QuestTests
    {
        private static int Rows(string name) => Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Count(t => t.name == name);

        [Fact]
        public void TheTrackerFinishesTalksKillsOnThePathGoesByTeleportTakesTheDailyTaskAndFolds()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("行者");
                client.UntilShown("拜见杂货商");
                client.UntilShown("杀1个鸡,当前为0个");

                // Talking to the talk quest's NPC finishes the quest.
                client.Click("TaskNode1/Button");
                client.UntilShown("欢迎光临杂货铺。");
                // The NPC text alone is not enough: the gate must also hold 1 as the NPC being
                // talked to.
                Assert.Equal(1, gate.TalkingTo);
                // Finishing the quest removes both its tracker row and its button in the quest
                // window.
                client.Until(() => Rows("TaskNode1") == 0 && Rows("QuestButtonItem1") == 0, "the talk quest done");

                // The kill row's path is walked at the gate to the chicken; its death counts.
                client.Click("TaskNode3/Button");
                Client.Scenes.Views.MapControl map = GameScene.Game.MapControl;
                // The kill row starts an auto-walk with task shoes chosen. Its path ends at (328,
                // 266), one cell from the chicken at (328, 267).
                Assert.True(map.AutoPath);
                Assert.Equal(new Vector2Int(328, 266), map.CurrentPath.Last().Location);
                Assert.Equal(XFShoesType.Task, GameScene.Game.BullionBox.XFShoesType);
                // AutoPath turns off once the walk is done, and the gate's position must then
                // equal the end of the path.
                client.Until(() => !map.AutoPath, "the walk along the kill path");
                Assert.Equal(new Library.MyDrawing.Point(328, 266), gate.Location);
                Library.Network.ServerPackets.ObjectMonster chicken = gate.Monsters.Single(m => m.MonsterIndex == 1);
                Assert.Equal(new Library.MyDrawing.Point(328, 267), chicken.Location);
                // The attack is aimed by this angle, which is set before the first click so the
                // attack reaches the chicken's cell.
                map.ControlKeyAngle = 180F;
                client.Click("NormalAttackButton/normalBtn");
                client.Until(() => chicken.Health < Server.GameGate.MaxHealth, "the chicken's wound");
                // One hit wounds the chicken without killing it, and the quest's kill count stays
                // 0 until the chicken dies.
                Assert.Single(gate.Quests, q => q.Index == 3 && q.KillMonsterList[0].FulfilAmount == 0);
                // The predicate clicks attack on every check, so the test keeps attacking until
                // the chicken's health reaches 0.
                client.Until(() => { client.Click("NormalAttackButton/normalBtn"); return chicken.Health == 0; }, "the chicken's death");
                client.UntilShown("杀1个鸡,当前为1个");

                client.Click("TaskNode2/Button");
                // Quest 2's row teleports instead of walking, to (50, 60) on the map with file
                // "1", which the gate knows as map index 2.
                client.Until(() => GameScene.Game.User.CurrentLocation == new Vector2Int(50, 60) && map.MapInfo.FileName == "1", "the quest teleport");
                Assert.Equal(2, gate.MapIndex);
                client.Until(() => Rows("TaskNode2") == 0 && Rows("QuestButtonItem2") == 0, "the go quest done");

                // A god-ship quest may not be teleported to: the tracker says so and asks nothing.
                client.Click("TaskNode4/Button");
                client.UntilShown("神舰任务、西沙任务、火影任务、神宫任务不允许传送!");
                // The refused teleport leaves the gate on map index 2.
                Assert.Equal(2, gate.MapIndex);

                TakeTheDailyTaskAndFold(client);
            }
        }

        private static void TakeTheDailyTaskAndFold(ClientHarness client)
        {
            Client.Scenes.Views.QuestTrackerDialog tracker = GameScene.Game.QuestTrackerBox;
            ClientHarness.Tap(tracker.DailyTasksBtn);
            client.UntilShown("杀2个鹿,当前为0个");
            // The daily quest's row shows its type in the TaskType text.
            Assert.Equal("日常", Host.Find("TaskNode10/TaskType").GetComponent<Text>().text);

            // Folding hides the task widget and both tab buttons; a second tap on the same arrow
            // brings all three back.
            ClientHarness.Tap(tracker.ArrowBtn);
            Assert.False(GameScene.Game.UITaskWidgetBox.Visible);
            Assert.False(tracker.QuestBtn.Visible || tracker.DailyTasksBtn.Visible);
            ClientHarness.Tap(tracker.ArrowBtn);
            Assert.True(GameScene.Game.UITaskWidgetBox.Visible && tracker.QuestBtn.Visible && tracker.DailyTasksBtn.Visible);
        }

        [Fact]
        public void TheQuestWindowListsTheQuestsShowsOneAndKeepsOneDailyTaskWhenAskedTwice()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("读书");
                Client.Scenes.Views.QuestTrackerDialog tracker = GameScene.Game.QuestTrackerBox;
                ClientHarness.Tap(tracker.QuestBtn);
                Assert.True(GameScene.Game.QuestTaskBox.Visible);
                // quest is the window's detail view, whose texts change when a list row is
                // clicked.
                Quest quest = GameScene.Game.QuestTaskBox.quest;
                // The list is filled from the server's answer, and a row for quest 4 means the
                // list has arrived.
                client.Until(() => Rows("QuestButtonItem4") == 1, "the quest list");

                client.Click("QuestButtonItem3/myButton");
                Assert.Equal("清理鸡群", quest.Name.text);
                Assert.Equal("城外的鸡啄坏了庄稼，杀一只。", quest.QuestContent.text);

                // Asking for the daily task twice gives one entry in the window and the tracker.
                ClientHarness.Tap(tracker.DailyTasksBtn);
                // Two taps send two requests, and the window must not add a second row when the
                // second answer comes in.
                ClientHarness.Tap(tracker.DailyTasksBtn);
                client.Until(() => Rows("QuestButtonItem10") == 1, "the daily task");
                // No event marks the second answer, so the test waits 300 ms on the frame loop
                // before counting again.
                System.DateTime replied = System.DateTime.UtcNow.AddMilliseconds(300);
                client.Until(() => System.DateTime.UtcNow > replied, "the second answer");
                Assert.Equal(1, Rows("QuestButtonItem10"));
                Assert.Equal(1, Rows("TaskNode10"));
                // The single entry must also hold in QuestManager's data, not only in the two
                // views.
                Assert.Equal(1, SingleInstance.SingleInstance<QuestManager>.instance.MainQuestData.Count(q => q.Index == 10));

                // QuestBtn toggles the window, so a second tap closes it.
                ClientHarness.Tap(tracker.QuestBtn);
                Assert.False(GameScene.Game.QuestTaskBox.Visible);
            }
        }
    }
}
