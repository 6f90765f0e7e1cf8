/*
 * Checks the select scene against the test server: the character list comes from the select
 * server's account data, creating rejects an empty or existing name, deleting asks first, starting
 * enters the map, and logging out returns to the login scene. Each test runs in its own harness
 * and uses the sign-in and character steps, checking both what the screen shows and the server's
 * stored state.
 */
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Envir.SelectEnvir;
using Client.Scenes;
using Xunit;

namespace Client.Tests
{
    public class CharacterTests
    {
        [Fact]
        public void TheCharacterListComesFromTheSelectServer()
        {
            using (ClientHarness client = new ClientHarness())
            {
                string account = client.SignInToServers();
                // The character is added to the server's account after sign-in but before entering
                // the server, so the list can only get it from the select server's reply.
                client.Server.Select.Account(account).Add(new Library.SelectInfo { CharacterIndex = 900, CharacterName = "老兵", Level = 7 });
                client.EnterServer();
                client.UntilShown("老兵 7级 战士");
            }
        }

        [Fact]
        public void CreatingACharacterAddsItAndAnEmptyOrTakenNameShowsItsMessage()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignInToSelect();
                client.CreateCharacter("");
                client.UntilShown("名字字符是不可接受的.");
                client.CloseMessage();

                // The character box stays open after the rejection message closes, so the name is
                // typed again without reopening it.
                client.Type("CharacterBox/CharacterNameTextBox", "法师甲");
                client.Click("CharacterBox/ClassWizard");
                client.Click("CharacterBox/CreateButton");
                client.UntilShown("角色已经创建.");
                client.CloseMessage();
                client.UntilShown("法师甲 1级 法师");

                client.CreateCharacter("法师甲");
                client.UntilShown("角色已经存在.");
            }
        }

        [Fact]
        public void DeletingTheChosenCharacterAsksFirst()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignInToSelect();
                client.CreateCharacter("待删除");
                client.UntilShown("角色已经创建.");
                client.CloseMessage();

                client.Click("SelectBox/DeleteCharacterButton");
                client.UntilShown("确定要删除角色 待删除 吗?");
                client.Click("DXMessageBox/YesButton");
                client.UntilShown("角色已删除.");
                // The server's account holds no characters afterward, since the one made here was
                // its only one.
                Assert.Equal(0, client.Server.Select.Account(CEnvir.LoginID).Count);
                Assert.False(UnityEngine.Host.Screen().Contains("待删除 1级"));
            }
        }

        [Fact]
        public void StartingPutsTheCharacterOnTheMapAndNoCharacterChosenShowsItsMessage()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignInToSelect();
                // With no character made yet, Start has nothing chosen and shows its message.
                client.Click("SelectBox/StartButton");
                client.UntilShown("请先选择一个角色.");
                client.CloseMessage();

                client.CreateCharacter("勇士");
                client.UntilShown("角色已经创建.");
                client.CloseMessage();
                client.StartGame("勇士");
                client.UntilShown("勇士");
                Assert.True(GameScene.Game.MapControl.Objects.Contains(GameScene.Game.User));
                Assert.Equal("比奇城", GameScene.Game.MapControl.MapInfo.Description);
                // Every public field of GameScene whose type is DXWindow, or derives from it, must
                // be set once the scene is up.
                foreach (FieldInfo field in typeof(GameScene).GetFields().Where(f => typeof(DXWindow).IsAssignableFrom(f.FieldType)))
                    Assert.True(field.GetValue(GameScene.Game) != null, field.Name + " is missing");

                // Leaving (the settings' interface switch logs out) and starting again at once waits out the delay.
                client.Click("MenuBar/SettingsButton");
                client.SwitchInterface();
                client.Until(() => DXControl.ActiveScene is LoginScene, "the login scene");
                client.SignInToSelect();
                client.Click("SelectBox/StartButton");
                // Starting right after leaving shows the wait message, and the loading scene then
                // comes with no further click.
                client.UntilShown("该角色最近已退出，请稍候.");
                client.Until(() => DXControl.ActiveScene is SelectToGame, "the start after the delay");
            }
        }

        [Fact]
        public void LoggingOutReturnsToLoginAndThePlayerCanSignInAgain()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.SignInToSelect();
                client.Click("SelectBox/LogoutButton");
                client.Until(() => DXControl.ActiveScene is LoginScene, "the login scene");
                // Logging out drops the select connection, and a full sign-in after it still
                // succeeds.
                Assert.Null(SEEnvir.Connection);
                client.SignInToSelect();
            }
        }
    }
}
