/*
 * Exercises the in-game chat box and the settings window through the UI: lines said, whispered and
 * shouted, channel filters, voice rooms made and joined on the game gate, settings kept on save
 * and put back on cancel, auto-casting skills, and held-button voice messages. Private controls
 * are reached by reflection and lines are typed with Say. Results are checked on the screen text
 * and on the gate's chat log and room list.
 */
using System.Reflection;
using Client.Controls;
using Client.Scenes;
using Client.Scenes.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    public class ChatTests
    {

        /// <summary>
        /// Reads a private instance field of the current game's chat box by name; a wrong name
        /// makes GetField return null and the call throw.
        /// </summary>
        private static DXButton Button(string name)
        {
            return (DXButton)typeof(ChatContentDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameScene.Game.ChatContentBox);
        }

        // The chat shows spaces as no-break spaces.
        private static string Line(string text) => text.Replace(" ", "\u00A0");

        private static void Say(string text)
        {
            ChatContentDialog chat = GameScene.Game.ChatContentBox;
            Host.Type(chat.TextBox.gameObject, text);
            // One frame passes between typing and tapping send.
            Host.Frame();
            ClientHarness.Tap(chat.SendButton);
        }

        [Fact]
        public void ALineSaidReachesTheChatAndTheFiltersPickChannels()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("说话");
                ChatContentDialog chat = GameScene.Game.ChatContentBox;
                Say("你好");
                client.UntilShown(Line("说话: 你好"));
                // A line starting with a slash and a name is a whisper; whispering to oneself
                // shows the line as the slash and name followed by the text.
                Say("/说话 悄悄话");
                client.UntilShown(Line("/说话: 悄悄话"));

                ClientHarness.Tap(chat.ChatModeButton);
                ClientHarness.Tap(Button("ShoutChatMode"));
                // Choosing shout mode puts the exclamation mark in the text box as the line's
                // prefix.
                Assert.True(chat.TextBox.TextBox.GetComponent<InputField>().text == "!");
                Say("!大家好");
                client.UntilShown(Line("说话: 大家好"));
                Say("!@天下");
                // Both the exclamation prefix and the exclamation-at prefix are dropped from the
                // shown line, which keeps only the speaker's name and the text.
                client.UntilShown(Line("说话: 天下"));

                ClientHarness.Tap(Button("ShoutOption"));
                // With the shout filter on, the plain line and the line sent with the
                // exclamation-at prefix are hidden, while the plain shout stays.
                Assert.False(Host.Screen().Contains(Line("说话: 你好")) || Host.Screen().Contains(Line("说话: 天下")));
                Assert.True(Host.Screen().Contains(Line("说话: 大家好")));
            }
        }

        [Fact]
        public void AnEmptyLineIsNotSentAndAWhisperToNoOneSaysSo()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("独行");
                Say("");
                Say("/无名 在吗");
                client.UntilShown(Line("玩家 无名 不在线."));
                // The empty line sent nothing, so the whisper is the single entry in the gate's
                // chat log.
                Assert.True(client.Server.Gate.ChatLog.Count == 1);
            }
        }

        /// <summary>
        /// Fills and confirms the create-or-join dialog; when joining, the room number goes in the
        /// name field.
        /// </summary>
        private static void FillRoom(string name, string password)
        {
            CreateOrJoinRoomDialog box = GameScene.Game.CreateOrJoinRoomBox;
            Host.Type(box.RoomNameText.gameObject, name);
            Host.Type(box.RoomPwdText.gameObject, password);
            ClientHarness.Tap(box.YesButton);
        }

        [Fact]
        public void MakingAVoiceRoomEntersItAndTheMasterLeavingClosesIt()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("房主");
                ChatContentDialog chat = GameScene.Game.ChatContentBox;
                ClientHarness.Tap(Button("RoomOption"));
                ClientHarness.Tap(chat.CreateRoomButton);
                FillRoom("茶馆", "123");
                client.UntilShown("房间名：茶馆");
                client.UntilShown("房主");
                Assert.Equal("房主", chat.Room.Room.roomPlayers[0].playerName.text);
                int index = client.Server.Gate.Rooms[0].Index;
                // The shown room number is the index the gate gave its only room.
                Assert.True(chat.Room.Room.RoomID.text == "房间号：" + index);
                // Entering the voice room finishes later, so the test waits for the microphone
                // toggle to turn on.
                client.Until(() => chat.Room.Room.MicrophoneToggle.isOn, "the voice SDK to enter the room");

                // Another tab and back: the room tab shows the room again.
                ClientHarness.Tap(Button("AllOption"));
                ClientHarness.Tap(Button("RoomOption"));
                client.Until(() => chat.Room.Room.gameObject.activeInHierarchy, "the room view again");
                Assert.True(chat.ExitRoomButton.Visible);

                ClientHarness.Tap(chat.ExitRoomButton);
                client.Until(() => !chat.Room.Room.gameObject.activeSelf, "the room to close");
                // The master leaving removes the room from the gate, and the create button shows
                // again.
                Assert.True(client.Server.Gate.Rooms.Count == 0);
                Assert.True(chat.CreateRoomButton.Visible);
            }
        }

        [Fact]
        public void ARoomWithNoNameIsNotMadeAndAWrongPasswordDoesNotJoin()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("访客");
                // The room is put straight into the gate's list with another player as master, so
                // this client can only find it through the room list.
                client.Server.Gate.Rooms.Add(new Server.GameGate.VoiceRoom { Index = 7, Name = "密室", Password = "abc", Master = "别人" });
                ChatContentDialog chat = GameScene.Game.ChatContentBox;
                ClientHarness.Tap(Button("RoomOption"));
                client.UntilShown("密室");
                ClientHarness.Tap(chat.CreateRoomButton);
                FillRoom("", "123");
                // An empty room name leaves the dialog open, so Cancel is needed to close it.
                Assert.True(GameScene.Game.CreateOrJoinRoomBox.Visible);
                ClientHarness.Tap(GameScene.Game.CreateOrJoinRoomBox.CancelButton);

                ClientHarness.Tap(chat.JoinRoomButton);
                FillRoom("7", "xyz");
                ClientHarness.Tap(Button("AllOption"));
                // The join error is looked for after switching to the all-messages tab.
                client.UntilShown("房间号或密码错误.");
                Assert.True(client.Server.Gate.Rooms.Count == 1 && client.Server.Gate.Rooms[0].Members.Count == 0);
            }
        }

        /// <summary>
        /// Reads a private instance field of the settings window by name, the same way Button reads
        /// the chat box.
        /// </summary>
        private static DXControl Part(DXConfigWindow window, string name)
        {
            return (DXControl)typeof(DXConfigWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }

        [Fact]
        public void SettingsAreKeptOnSaveAndPutBackOnCancel()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("设置");
                DXConfigWindow config = GameScene.Game.ConfigBox;
                client.Click("MenuBar/SettingsButton");
                Assert.Equal(100, Client.Envir.Config.MusicVolume);
                DXCheckBox damage = (DXCheckBox)Part(config, "DamageNumbersCheckBox");
                Assert.True(damage.Checked);
                ClientHarness.Tap(damage);
                Assert.False(damage.Checked);
                ClientHarness.Tap(Part(config, "CancelButton"));
                Assert.False(config.Visible);
                // Cancel puts the unchecked box back, so the setting and the box both read true
                // again.
                Assert.True(Client.Envir.Config.ShowDamageNumbers);
                client.Click("MenuBar/SettingsButton");
                Assert.True(damage.Checked);

                ClientHarness.Tap(damage);
                // The music slider, dragged 30 of its 100 units to the left.
                ClientHarness.Tap(config.SoundTab.TabButton);
                Host.Drag(config.volumeMusicSlider.SystemSlider.gameObject, new Vector2(-30, 0));
                // The volume follows the slider at once, before Save: 100 minus 30 is 70.
                Assert.Equal(70, Client.Envir.Config.MusicVolume);
                ClientHarness.Tap(Part(config, "SaveButton"));
                Assert.False(Client.Envir.Config.ShowDamageNumbers);
                string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
                // The saved file must hold the damage key and a music-volume line whose last
                // tab-separated field is 70.
                Assert.True(saved.Contains("ShowDamageNumbers") && saved.Contains("MusicVolume\ti\t70"), saved);
                client.Click("MenuBar/SettingsButton");
                Assert.False(damage.Checked);
            }
        }
        [Fact]
        public void TheAutoCombatTabListsTheClassSkillsAndSavesOnlyOnSave()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("自战");
                DXConfigWindow config = GameScene.Game.ConfigBox;
                client.Click("MenuBar/SettingsButton");
                ClientHarness.Tap(config.AutomaticCastingTab.TabButton);
                client.UntilShown("技能：烈火剑法");
                // The first skill box stays hidden for this character, while the second is shown
                // and can be tapped.
                Assert.False(config.Spell1CheckBox.Visible);

                ClientHarness.Tap(config.Spell2CheckBox);
                ClientHarness.Tap(Part(config, "CancelButton"));
                // A cancelled change does not reach Config; the same tap followed by Save does.
                Assert.False(Client.Envir.Config.Spell2);

                client.Click("MenuBar/SettingsButton");
                ClientHarness.Tap(config.Spell2CheckBox);
                ClientHarness.Tap(Part(config, "SaveButton"));
                Assert.True(Client.Envir.Config.Spell2);
            }
        }

        [Fact]
        public void AHeldVoiceButtonSendsAVoiceMessageThatPlaysAndATapSendsNothing()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("留声");
                GameObject voice = GameScene.Game.ChatContentBox.Room.VoiceButton.gameObject;
                Host.Hold(voice, 12);
                // A hold of 12 sends nothing to the gate.
                Assert.True(client.Server.Gate.ChatLog.Count == 0);

                Host.Hold(voice, 210);
                client.Until(() => client.Server.Gate.ChatLog.Count == 1, "the voice message to reach the gate");
                // A hold of 210 sends exactly one message, shown with a length of 2s.
                client.UntilShown("2s");
                int played = -1;
                // The completion handler is attached before the click so the event cannot be
                // missed; played stays at -1 until it reports a code, and the test waits for 0.
                GME.ITMGContext.GetInstance().GetPttCtrl().OnPlayFileComplete += (code, file) => played = code;
                Host.Click(Object.FindObjectOfType<VoiceMessage>().myButton.gameObject);
                client.Until(() => played == 0, "the voice message to play");
            }
        }
    }
}
