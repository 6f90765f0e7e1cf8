// The desktop sign-in panel's back end: saved accounts (a JSON file), and the sign-in service (Config.SignInUrl) for account,
// tourist and alt-account login, phone registration, password reset and real-name. A chosen alt account goes on to the game login.
using System;
using System.Collections.Generic;
using System.IO;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SingleInstance;
using UnityEngine;
using UnityEngine.Networking;

public class WindowsSDKPanel : MonoSingleInstanceDontDestroy<WindowsSDKPanel>
{
    public class Account
    {
        public string UserName;
        public string PassWord;
    }

    public class AccountList
    {
        public List<Account> account = new List<Account>();
    }

    /// <summary>
    /// Null until ReadJson or SaveAccount loads it.
    /// </summary>
    public AccountList accountList;
    public string UserID = string.Empty;
    public string SessionID = string.Empty;
    private string resetAccount;

    private static string AccountsFile => Path.Combine(Application.persistentDataPath, "accounts.json");
    /// <summary>
    /// Null when the active scene is not a LoginScene; SignedIn checks for this before touching the
    /// view.
    /// </summary>
    private static LoginView View => (DXControl.ActiveScene as LoginScene)?.LoginView;

    public void ReadJson()
    {
        // A missing file, or one holding JSON null, gives an empty list.
        accountList = File.Exists(AccountsFile) ? JsonConvert.DeserializeObject<AccountList>(File.ReadAllText(AccountsFile)) ?? new AccountList() : new AccountList();
    }

    private void SaveAccount(string user, string pwd)
    {
        if (accountList == null) ReadJson();
        // Leaves exactly one entry for this user, at the front with the new password, so the
        // newest sign-in comes first.
        accountList.account.RemoveAll(x => x.UserName == user);
        accountList.account.Insert(0, new Account { UserName = user, PassWord = pwd });
        File.WriteAllText(AccountsFile, JsonConvert.SerializeObject(accountList));
    }

    // One form post to the sign-in service; a refusal shows its message, an answer goes to done.
    private void Post(string path, Action<JObject> done, params string[] fields)
    {
        WWWForm form = new WWWForm();
        // Fields are name/value pairs, e.g. ("user", "a", "pwd", "b") posts user=a and pwd=b; an
        // odd trailing name is dropped.
        for (int i = 0; i + 1 < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
        // TrimEnd lets the configured URL end with or without a slash and still give one separator
        // before the path.
        UnityWebRequest request = UnityWebRequest.Post(Config.SignInUrl.TrimEnd('/') + "/" + path, form);
        // The reply is handled when the request completes, so Post returns before any answer and
        // callers cannot wait on it.
        request.SendWebRequest().completed += op =>
        {
            // Any transport or HTTP failure shows the same connection message, and done is not
            // called.
            if (request.result != UnityWebRequest.Result.Success)
            {
                DXMessageBox.Show("无法连接登录服务器！");
                return;
            }
            JObject reply = JObject.Parse(request.downloadHandler.text);
            // A code of 0 means success; any other code shows the service's msg instead of calling
            // done.
            if ((int)reply["code"] != 0) DXMessageBox.Show((string)reply["msg"]);
            else done(reply);
        };
    }

    public void Login(string user, string pwd)
    {
        if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
        {
            DXMessageBox.Show("账号或密码不能为空！");
            return;
        }
        Post("login", r =>
        {
            // The password is saved only after the service has accepted it.
            SaveAccount(user, pwd);
            SignedIn(r);
        }, "user", user, "pwd", pwd);
    }

    public void TemporaryAccount()
    {
        Post("temporary", r =>
        {
            // The service makes a tourist account, which then goes through the ordinary Login, so
            // its credentials are checked and saved like any other.
            PhoneData data = r.ToObject<PhoneData>();
            Login(data.UserName, data.Password);
        });
    }

    // Signed in: the real-name form first if the account has no record, else the account's alt accounts to choose from.
    private void SignedIn(JObject r)
    {
        // The ids are kept before the view check, so alt-account, real-name and alt-login calls
        // can use them even when the login scene is gone.
        UserID = (string)r["uid"];
        SessionID = (string)r["session"];
        LoginView view = View;
        if (view == null) return;
        view.ResetPanel();
        // RealNameAuthentication answers through SignedIn again, so a successful record leads
        // straight on to the alt-account list.
        if (!(bool)r["realName"])
        {
            view.RealName.gameObject.SetActive(true);
            return;
        }
        view.SelectSmall.gameObject.SetActive(true);
        view.SelectSmall.UserName.text = (string)r["user"];
        view.SelectSmall.SetTrummpetList(r["trumpets"].ToObject<TrumpetList[]>());
    }

    public void AddTrumpet(string userId, string trumpetName)
    {
        // The reply to an add is treated as a fresh sign-in, redrawing the alt-account list with
        // the new entry.
        Post("addtrumpet", SignedIn, "uid", userId, "session", SessionID, "name", trumpetName);
    }

    public void TrumpetLogin(string uid)
    {
        // The alt account's uid, name and token go to SDKManager, which carries on into the game
        // login.
        Post("trumpetlogin", r => MonoSingleInstanceDontDestroy<SDKManager>.instance.SDKLogin((string)r["uid"], (string)r["name"], (string)r["token"]),
            "uid", UserID, "session", SessionID, "alt", uid);
    }

    public void RealNameAuthentication(string idNumber, string realName)
    {
        Post("realname", SignedIn, "uid", UserID, "session", SessionID, "id", idNumber, "name", realName);
    }

    public void PhoneRegistered_SendCode(string phone)
    {
        Post("sendcode", r => View.Register.IsSendVerification = true, "phone", phone, "purpose", "register");
    }

    public void PhoneRegistered_NewAccount(string phone, string pwd, string code, string sessionID)
    {
        // A registered phone number is saved as an account, and the login panel is shown.
        Post("register", r =>
        {
            SaveAccount(phone, pwd);
            View.ResetPanel();
            View.Login.gameObject.SetActive(true);
        }, "phone", phone, "pwd", pwd, "code", code, "session", sessionID);
    }

    public void ConfirmAccount(string account)
    {
        Post("confirm", r =>
        {
            // The reset-code and change-password calls send this account, so this confirmation
            // must succeed first.
            resetAccount = account;
            View.ResetPassword.ShowSecurityVerificationView();
        }, "account", account);
    }

    public void PhoneRetrievalPassword_SendCode(string phone)
    {
        Post("sendcode", r =>
        {
            // The service's sms value is kept and later sent back as the code by
            // PhoneRetrievalPassword_ChangePassWord.
            View.ResetPassword.VerificationCodes = (string)r["sms"];
            View.ResetPassword.IsSendVerification = true;
        }, "phone", phone, "purpose", "reset", "account", resetAccount);
    }

    public void PhoneRetrievalPassword_ChangePassWord(string phone, string pwd)
    {
        // The code sent is read from VerificationCodes when this call is made, not from any input
        // field.
        Post("resetpwd", r =>
        {
            SaveAccount(resetAccount, pwd);
            View.ResetPassword.ShowCompleteView();
        }, "account", resetAccount, "phone", phone, "pwd", pwd, "code", View.ResetPassword.VerificationCodes);
    }
}

// The login view's scene layout that its panels' code relies on: hidden password fields, input rows, hidden sub-panels and the alt-account row template.
public class LoginViewLayout : MonoBehaviour
{
    /// <summary>
    /// Expects LoginView on the same object, with its sub-panels already assigned.
    /// </summary>
    void Awake()
    {
        LoginView view = GetComponent<LoginView>();
        view.Login.PwdInputField.contentType = UnityEngine.UI.InputField.ContentType.Password;
        view.Register.PwdInputField.contentType = UnityEngine.UI.InputField.ContentType.Password;
        // Each of these fields is moved into a row object of its own.
        Row(view.ResetPassword.AccountInputField);
        Row(view.ResetPassword.VerificationInputField);
        view.Register.VerificationCountDown.gameObject.SetActive(false);
        view.ResetPassword.CountDownText.gameObject.SetActive(false);
        view.SelectSmall.AboutTrumpet.gameObject.SetActive(false);
        view.SelectSmall.AddTrumpet.gameObject.SetActive(false);
        // One alt-account row is made from the Resources prefab and added to TrumpetNodeItems.
        GameObject item = Instantiate(Resources.Load<GameObject>("Prefabs/TrumpetNodeItem"), view.SelectSmall.TrumpetContent, false);
        item.name = "TrumpetNodeItem";
        view.SelectSmall.TrumpetNodeItems.Add(item.GetComponent<TrumpetNodeItem>());
    }

    private static void Row(Component field)
    {
        // The row is named after the field, e.g. AccountInputField gives AccountInputFieldRow, and
        // is added as the parent's last child.
        GameObject row = new GameObject(field.name + "Row");
        row.transform.SetParent(field.transform.parent, false);
        // With worldPositionStays false, the field keeps its local position, now measured from the
        // row, which sits at the parent's origin.
        field.transform.SetParent(row.transform, false);
    }
}
