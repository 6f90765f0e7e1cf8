// Stands in for the QuickSDK Unity plug-in (quicksdk): channel login, logout, exit, role reports and pay.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace quicksdk
{
    public class UserInfo
    {
        public string uid;
        public string userName;
        public string token;
    }

    public class ErrorMsg
    {
        public string errMsg;
    }

    public class PayResult
    {
        public string orderId;
        public string cpOrderId;
        public string extraParam;
    }

    public class GameRoleInfo
    {
        public string serverID, serverName, gameRoleName, gameRoleID, gameRoleBalance, vipLevel, gameRoleLevel, partyName, roleCreateTime,
            gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId, partyRoleName, friendlist;
    }

    public class OrderInfo
    {
        public string goodsID, goodsName, cpOrderID, extrasParams, quantifier, goodsDesc, callbackUrl;
        public float amount, price;
        public int count;
    }

    public abstract class QuickSDKListener : MonoBehaviour
    {
        public abstract void onInitSuccess();
        public abstract void onInitFailed(ErrorMsg errMsg);
        public abstract void onLoginSuccess(UserInfo userInfo);
        public abstract void onLoginFailed(ErrorMsg errMsg);
        public abstract void onSwitchAccountSuccess(UserInfo userInfo);
        public abstract void onLogoutSuccess();
        public abstract void onPaySuccess(PayResult payResult);
        public abstract void onPayCancel(PayResult payResult);
        public abstract void onPayFailed(PayResult payResult);
        public abstract void onExitSuccess();
        public abstract void onSucceed(string infos);
        public abstract void onFailed(string message);
    }

    public class QuickSDK
    {
        static readonly QuickSDK instance = new QuickSDK();

        // The channel's sign-in (a seam for a test): by default this device's channel user signs in through the sign-in service
        // (PlayerPrefs "SignInUrl", the client's Config.SignInUrl); a null user means the sign-in failed.
        public static Func<UserInfo> SignInHandler = ChannelSignIn;

        static UserInfo ChannelSignIn()
        {
            string device = PlayerPrefs.GetString("QuickSDK.Device", string.Empty);
            if (device.Length == 0) PlayerPrefs.SetString("QuickSDK.Device", device = Guid.NewGuid().ToString("N"));
            try
            {
                using (WebClient web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    JObject reply = JObject.Parse(web.UploadString(PlayerPrefs.GetString("SignInUrl", "http://127.0.0.1:7300/").TrimEnd('/') + "/channel", "device=" + device));
                    return (int)reply["code"] != 0 ? null : new UserInfo { uid = (string)reply["uid"], userName = (string)reply["userName"], token = (string)reply["token"] };
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        QuickSDKListener listener;

        // The role reports in the order made: createRole, enterGame or updateRole with its info.
        public readonly List<KeyValuePair<string, GameRoleInfo>> RoleReports = new List<KeyValuePair<string, GameRoleInfo>>();
        public OrderInfo LastOrder { get; private set; }

        public static QuickSDK getInstance() => instance;

        public void setListener(QuickSDKListener l) => listener = l;

        /// <summary>
        /// Signs in through SignInHandler with no channel login screen, and the listener hears the
        /// result before this call returns.
        /// </summary>
        public void login() => SignIn(false);

        public void switchAccount() => SignIn(true);

        void SignIn(bool switching)
        {
            if (SignInHandler == null || listener == null) return;
            UserInfo user = SignInHandler();
            if (user == null) listener.onLoginFailed(new ErrorMsg { errMsg = "sign-in failed" });
            else
            {
                ShowMenu(true);
                if (switching) listener.onSwitchAccountSuccess(user);
                else listener.onLoginSuccess(user);
            }
        }

        public void logout()
        {
            ShowMenu(false);
            listener?.onLogoutSuccess();
        }

        // The SDK's own on-screen menu while a user is signed in: 切换账号 (switchAccount) and 注销 (logout).
        GameObject menu;

        void ShowMenu(bool signedIn)
        {
            if (menu == null && signedIn)
            {
                menu = new GameObject("QuickSDKMenu");
                MenuButton("SwitchAccount", "切换账号", switchAccount);
                MenuButton("Logout", "注销", logout);
            }
            if (menu != null) menu.SetActive(signedIn);
        }

        void MenuButton(string name, string text, Action action)
        {
            GameObject button = new GameObject(name);
            button.transform.SetParent(menu.transform, false);
            button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => action());
            GameObject label = new GameObject("Label");
            label.transform.SetParent(button.transform, false);
            label.AddComponent<UnityEngine.UI.Text>().text = text;
        }

        /// <summary>
        /// Always false here, whatever the channel, while the real SDK answers per channel whether
        /// it shows its own exit dialog.
        /// </summary>
        public bool isChannelHasExitDialog() => false;

        public void exit() => listener?.onExitSuccess();

        public void exitGame() => Application.Quit();

        /// <summary>
        /// Role reports are only recorded in RoleReports here and go to no channel.
        /// </summary>
        public void createRole(GameRoleInfo info) => RoleReports.Add(new KeyValuePair<string, GameRoleInfo>("createRole", info));

        public void enterGame(GameRoleInfo info) => RoleReports.Add(new KeyValuePair<string, GameRoleInfo>("enterGame", info));

        public void updateRole(GameRoleInfo info) => RoleReports.Add(new KeyValuePair<string, GameRoleInfo>("updateRole", info));

        public void pay(OrderInfo order, GameRoleInfo role)
        {
            LastOrder = order;
            // No payment is made: the order is kept in LastOrder and onPayFailed follows at once,
            // unlike the real SDK, which opens the channel's payment.
            listener?.onPayFailed(new PayResult { cpOrderId = order.cpOrderID, extraParam = order.extrasParams });
        }
    }
}
