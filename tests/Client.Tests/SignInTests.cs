/*
 * Covers the sign-in flows in front of the game login: account and password, tourist, real-name
 * check, phone registration, password reset, saved accounts, alt accounts and the channel login.
 * SignInSteps holds extension methods the tests chain. UntilLoginForm sets the service URL and
 * waits for the form, SignInToAltAccounts fills and submits the form, and SignIn then joins an alt
 * account. The tests wait for texts with UntilShown and read codes from the harness's sign-in
 * service to finish flows that need a code. A flow counts as done when the game login matches the
 * expected LoginID and token.
 */
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using quicksdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Steps shared across tests as extension methods on ClientHarness, with player1's credentials
    /// as the defaults.
    /// </summary>
    public static class SignInSteps
    {
        // Points the client at the in-process sign-in service and waits for the login form.
        public static void UntilLoginForm(this ClientHarness client)
        {
            // The URL is set before the form is used, so every sign-in helper goes through this
            // step first.
            Config.SignInUrl = client.Server.SignIn.Url;
            client.Until(() => client.Find("LoginView/Login") != null, "the login form");
        }

        // Signs in on the login form, then plays the account's first alt account: the game login follows.
        public static void SignIn(this ClientHarness client, string user = "player1", string password = "abc123")
        {
            client.SignInToAltAccounts(user, password);
            client.Click("TrumpetNodeItem/JoinBtn");
        }

        public static void SignInToAltAccounts(this ClientHarness client, string user = "player1", string password = "abc123")
        {
            client.UntilLoginForm();
            client.Type("LoginInputField", user);
            client.Type("PwdInputField", password);
            client.Click("LoginButton");
            // The alt-account list appearing shows that the credentials were accepted.
            client.Until(() => client.Find("TrumpetNodeItem/JoinBtn") != null, "the alt accounts");
        }

        /// <summary>
        /// Reads the value held by the input field at path, as opposed to what its text component
        /// displays.
        /// </summary>
        public static string Text(this ClientHarness client, string path) => client.Find(path).GetComponent<InputField>().text;
    }

    public class SignInTests
    {
        /// <summary>
        /// The wait ends only when LoginID is uid and the server's SignInState for uid and the
        /// SDK's current token is null. In these tests player1's first alt is 10001-1, its added
        /// alt 10001-2, and a new tourist's first alt 10002-1.
        /// </summary>
        private static void UntilGameLogin(ClientHarness client, string uid)
        {
            client.Until(() => CEnvir.LoginID == uid && client.Server.SignInState(uid, ((QuickSDKManager)SDKManager.instance.sdkInterface).token) == null,
                "the game login as " + uid + " with a token of the sign-in service");
        }

        [Fact]
        public void AccountLoginIsSavedAndGoesOnToTheGameLoginAsAnAltAccount()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Type("LoginInputField", "player1");
                client.Type("PwdInputField", "wrong1");
                client.Click("LoginButton");
                // The wrong password brings up an error box, and OKButton closes it before the
                // real sign-in.
                client.UntilShown("密码错误！");

                client.Click("OKButton");
                client.SignIn();
                UntilGameLogin(client, "10001-1");
                Assert.Equal("player1", WindowsSDKPanel.instance.accountList.account[0].UserName);
                // ReadJson reloads the list from the saved file, so the password check shows the
                // password was stored, not only held in memory.
                WindowsSDKPanel.instance.ReadJson();
                Assert.Equal("abc123", WindowsSDKPanel.instance.accountList.account[0].PassWord);
            }
        }

        [Fact]
        public void TouristLoginMakesASavedTemporaryAccountThatAsksForItsRealName()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Click("TouristButton");
                client.Until(() => client.Find("LoginView/RealName") != null, "the real-name form");
                // A tourist sign-in saves a generated account whose name starts with guest.
                Assert.StartsWith("guest", WindowsSDKPanel.instance.accountList.account[0].UserName);
            }
        }

        [Fact]
        public void RealNameCheckRefusesABadIdAndThenShowsTheAltAccounts()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Click("TouristButton");
                client.Until(() => client.Find("LoginView/RealName") != null, "the real-name form");
                // Empty fields are refused first, then a short ID is refused on format.
                client.Click("SubmitButton");
                client.UntilShown("姓名或身份证号不能为空！");
                client.Click("OKButton");
                client.Type("UserNameInputField", "张三");
                client.Type("IdInputField", "12345");
                client.Click("SubmitButton");
                client.UntilShown("身份证号格式错误！");
                client.Click("OKButton");
                // An 18-character ID ending in X passes the format check and leads on to the alt
                // accounts.
                client.Type("IdInputField", "11010119900101123X");
                client.Click("SubmitButton");
                client.UntilShown("小号1");
                client.Click("TrumpetNodeItem/JoinBtn");
                UntilGameLogin(client, "10002-1");
            }
        }

        [Fact]
        public void PhoneRegistrationChecksPhoneAndCodeThenFillsTheLoginForm()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Click("RegisterLoginButton");
                // A 7-digit number is refused before any code is sent, and 13800000001, also the
                // phone in the reset test, is already registered. Only the new number starts the
                // code countdown.
                client.Type("PhoneInputField", "1390000");
                client.Click("VerificationButton");
                client.UntilShown("手机号错误！");
                client.Click("OKButton");
                client.Type("PhoneInputField", "13800000001");
                client.Click("VerificationButton");
                client.UntilShown("该手机号已注册！");
                client.Click("OKButton");

                client.Type("PhoneInputField", "13900000002");
                client.Click("VerificationButton");
                client.Until(() => client.Find("VerificationCountDown") != null, "the code countdown");
                // 000000 is refused as a wrong code here. The real code is read from the service's
                // Codes under "register:" followed by the phone.
                client.Type("VerificationInputField", "000000");
                client.Type("PwdInputField", "pass1234");
                client.Click("AgreementToggle");
                client.Click("RegisterButton");
                client.UntilShown("验证码错误！");
                client.Click("OKButton");

                client.Type("VerificationInputField", client.Server.SignIn.Codes["register:13900000002"]);
                client.Click("RegisterButton");
                // Registration returns to the login form with the phone filled in as the user
                // name. Because the account is new, signing in with it leads to the real-name
                // form.
                client.Until(() => client.Find("LoginView/Login") != null, "the login form");
                Assert.Equal("13900000002", client.Text("LoginInputField"));
                client.Click("LoginButton");
                client.Until(() => client.Find("LoginView/RealName") != null, "the real-name form");
            }
        }

        [Fact]
        public void PasswordResetInFourStepsRefusesAWrongCode()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                // The reset runs in four steps, each advanced by NextButton: the account name, the
                // phone and its code, the new password typed twice, and a final confirmation.
                client.Click("ForgetPwdButton");
                client.Type("AccountInputField", "player1");
                client.Click("NextButton");
                client.Until(() => client.Find("VerificationButton") != null, "the code step");
                // The code step reuses AccountInputField for the phone, and the third step reuses
                // it and VerificationInputField for the new password and its repeat.
                client.Type("AccountInputField", "13800000001");
                client.Click("VerificationButton");
                client.Until(() => client.Find("CountDownText") != null, "the code countdown");
                client.Type("VerificationInputField", "000000");
                client.Click("NextButton");
                client.UntilShown("验证码错误！");
                client.Click("OKButton");
                // The reset code is stored under "reset:" followed by the phone.
                client.Type("VerificationInputField", client.Server.SignIn.Codes["reset:13800000001"]);
                client.Click("NextButton");
                client.Type("AccountInputField", "newpass1");
                client.Type("VerificationInputField", "newpass1");
                client.Click("NextButton");
                // The last step has no AccountInputField, so its absence marks that the password
                // step was accepted.
                client.Until(() => client.Find("AccountInputField") == null, "the last step");
                client.Click("NextButton");
                // Signing in with the new password must reach the same game login as before the
                // reset.
                client.SignIn("player1", "newpass1");
                UntilGameLogin(client, "10001-1");
            }
        }

        [Fact]
        public void ClosedFormsReopenFromTheLoginButtonAndSavedAccountsArePickedWithTheirHiddenPasswords()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Click("TouristButton");
                client.Until(() => client.Find("LoginView/RealName") != null, "the real-name form");
                // Closing the real-name form leaves the login scene. SDKLogin reopens the login
                // form filled with the saved guest account.
                client.Click("RealName/CloseButton");
                client.Click("SDKLogin");
                string guest = client.Text("LoginInputField");
                Assert.StartsWith("guest", guest);
                // The saved password is displayed as eight asterisks, while the field itself holds
                // the real value.
                Assert.Equal("********", client.Find("PwdInputField/textComponent").GetComponent<Text>().text);

                client.SignInToAltAccounts();
                // Cancelling the alt-account list returns to the login form with player1 filled
                // in.
                client.Click("cancellationbutton");
                Assert.Equal("player1", client.Text("LoginInputField"));
                client.Click("DropdownLogin");
                // The second dropdown item is the guest account; picking it fills the form and
                // closes the list.
                client.Click("DropdownList/Item#2");
                Assert.Equal(guest, client.Text("LoginInputField"));
                Assert.Null(client.Find("DropdownList"));
                client.Click("HidePwdButton");
                // Unhiding makes the text component display the field's real password.
                Assert.Equal(client.Text("PwdInputField"), client.Find("PwdInputField/textComponent").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void AnAddedAltAccountIsListedAndPlayed()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.UntilLoginForm();
                client.Type("LoginInputField", "player1");
                client.Type("PwdInputField", "abc123");
                client.Click("LoginButton");
                client.UntilShown("小号1");
                client.Click("pulsbutton");
                // Confirming with an empty name is refused. The named alt is then added and
                // listed, and joining logs in as player1's second alt.
                client.Click("AddTrumpet/ConfirmButton");
                client.UntilShown("小号名称不能为空！");
                client.Click("OKButton");
                client.Click("pulsbutton");
                client.Type("AddTrumpetTextBox", "二号");
                client.Click("AddTrumpet/ConfirmButton");
                client.UntilShown("二号");
                client.Click("TrumpetNodeItem/JoinBtn");
                UntilGameLogin(client, "10001-2");
            }
        }

        [Fact]
        public void ChannelLoginSignsInThroughTheServiceAndExitAsksFirst()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Config.SignInUrl = client.Server.SignIn.Url;
                // PlatFormID 1 switches the login scene to the channel login button instead of the
                // account form.
                Config.PlatFormID = 1;
                client.UntilShown("登录游戏");
                client.Click("SDKLogin");
                client.Until(() => CEnvir.LoginID != null && client.Server.SignInState(CEnvir.LoginID, ((QuickSDKManager)SDKManager.instance.sdkInterface).token) == null, "the channel login");
                // The game's LoginID is the SDK's user ID.
                Assert.Equal(CEnvir.LoginID, SDKManager.instance.sdkInterface.GetUserID());

                // Escape asks for confirmation before quitting, and Yes sets Host.QuitRequested.
                Host.Key(KeyCode.Escape);
                client.UntilShown("请确认是否退出游戏！");
                client.Click("YesButton");
                Assert.True(Host.QuitRequested);
            }
        }

        [Fact]
        public void TheChannelMenuLogsOutOfTheGameAndSwitchesAccount()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Config.SignInUrl = client.Server.SignIn.Url;
                Config.PlatFormID = 1;
                client.UntilShown("登录游戏");
                client.Click("SDKLogin");
                client.UntilShown("本地一区[流畅]");
                // After the channel login the server list appears. Entering it, creating a
                // character and starting the game put that character at the gate.
                client.EnterServer();
                client.CreateCharacter("渠道侠");
                client.UntilShown("角色已经创建.");
                client.CloseMessage();
                client.StartGame("渠道侠");

                client.Click("QuickSDKMenu/Logout");
                // Logging out from the channel menu must both return to the login scene and remove
                // the character from the gate.
                client.Until(() => client.Find("SDKLogin") != null && client.Server.Gate.Player("渠道侠") == null, "the login scene");
                client.Click("SDKLogin");
                client.UntilShown("本地一区[流畅]");
                // Switching account must give a new session that the login server accepts for the
                // current LoginID.
                int session = CEnvir.SessionID;
                client.Click("QuickSDKMenu/SwitchAccount");
                client.Until(() => CEnvir.SessionID != session && client.Server.Login.CheckSession(CEnvir.LoginID, CEnvir.SessionID), "the game login again");
            }
        }

        [Fact]
        public void CreatingACharacterAndEnteringTheGameReportTheRole()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // Clearing first means the list holds only what this EnterGame reports.
                QuickSDK.getInstance().RoleReports.Clear();
                client.EnterGame("报告者");
                // Creating the character reports createRole and entering the game reports
                // enterGame, in that order. Both reports carry the role name and the server's
                // name.
                Assert.Equal(new[] { "createRole", "enterGame" }, QuickSDK.getInstance().RoleReports.Select(r => r.Key));
                Assert.All(QuickSDK.getInstance().RoleReports, r => Assert.Equal("报告者", r.Value.gameRoleName));
                Assert.All(QuickSDK.getInstance().RoleReports, r => Assert.Equal(CEnvir.ServerName, r.Value.serverName));
            }
        }
    }
}
