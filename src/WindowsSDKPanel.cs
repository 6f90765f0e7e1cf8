// The desktop sign-in panel's back end: saved accounts, account/tourist/alt-account login, phone registration,
// password reset and real-name check. Sign-in results go on to the game login through SDKInterface.GetLoginReturn.
using System;
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Newtonsoft.Json;
using SingleInstance;
using UnityEngine;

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

    private const string AccountsKey = "AccountList";

    public AccountList accountList;
    public string UserID = string.Empty;
    public string SessionID = string.Empty;
    public bool RealNameDone;
    public Dictionary<string, List<TrumpetList>> Trumpets = new Dictionary<string, List<TrumpetList>>();

    private static LoginView View => (DXControl.ActiveScene as LoginScene)?.LoginView;

    public void ReadJson()
    {
        string json = PlayerPrefs.GetString(AccountsKey, string.Empty);
        accountList = string.IsNullOrEmpty(json) ? new AccountList() : JsonConvert.DeserializeObject<AccountList>(json) ?? new AccountList();
    }

    private void SaveAccount(string user, string pwd)
    {
        if (accountList == null) ReadJson();
        accountList.account.RemoveAll(x => x.UserName == user);
        accountList.account.Insert(0, new Account { UserName = user, PassWord = pwd });
        PlayerPrefs.SetString(AccountsKey, JsonConvert.SerializeObject(accountList));
        PlayerPrefs.Save();
    }

    public void Login(string user, string pwd)
    {
        if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
        {
            DXMessageBox.Show("账号或密码不能为空！");
            return;
        }
        SaveAccount(user, pwd);
        UserID = user;
        GameLogin(user, pwd);
    }

    public void TemporaryAccount()
    {
        string user = "guest" + new System.Random().Next(100000, 999999);
        string pwd = Guid.NewGuid().ToString("N").Substring(0, 8);
        Login(user, pwd);
    }

    public void TrumpetLogin(string uid)
    {
        GameLogin(uid, SessionID);
    }

    public void AddTrumpet(string userId, string trumpetName)
    {
        List<TrumpetList> list;
        if (!Trumpets.TryGetValue(userId, out list)) Trumpets[userId] = list = new List<TrumpetList>();
        list.Add(new TrumpetList { Uid = userId + "_" + (list.Count + 1), UserName = trumpetName });
        View?.SelectSmall.SetTrummpetList(list.ToArray());
    }

    public void PhoneRegistered_SendCode(string phone)
    {
        if (View != null) View.Register.IsSendVerification = true;
    }

    public void PhoneRegistered_NewAccount(string phone, string pwd, string code, string sessionID)
    {
        SaveAccount(phone, pwd);
        LoginView view = View;
        if (view == null) return;
        view.ResetPanel();
        view.Login.gameObject.SetActive(true);
    }

    public void RealNameAuthentication(string idNumber, string realName)
    {
        RealNameDone = true;
        LoginView view = View;
        if (view == null) return;
        view.ResetPanel();
        view.Login.gameObject.SetActive(true);
    }

    public void PhoneRetrievalPassword_SendCode(string phone)
    {
        if (View != null) View.ResetPassword.IsSendVerification = true;
    }

    public void ConfirmAccount(string account)
    {
        View?.ResetPassword.ShowSecurityVerificationView();
    }

    public void PhoneRetrievalPassword_ChangePassWord(string phone, string pwd)
    {
        SaveAccount(phone, pwd);
        View?.ResetPassword.ShowCompleteView();
    }

    // The channel sign-in is done: the game login (Login packet) follows with the account as uid.
    private void GameLogin(string uid, string token)
    {
        CEnvir.LoginID = uid;
        SDKInterface sdk = MonoSingleInstanceDontDestroy<SDKManager>.instance.sdkInterface ?? new SDKInterface();
        sdk.GetLoginReturn(Config.PlatFormID, uid, token);
    }
}
