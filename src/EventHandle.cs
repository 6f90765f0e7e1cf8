/*
 * Receives QuickSDK callbacks and forwards login credentials to SDKManager. Awake keeps the object
 * across scene loads, and Start registers it as the listener, so no callback reaches it before
 * Start. An account switch queues logouts, then a coroutine waits for a connected login stage
 * before logging in with the new account.
 */
using Library.Network.ClientPackets;
using quicksdk;
using SingleInstance;
using System.Collections;
using UnityEngine;
using Client.Envir;

public class EventHandle : QuickSDKListener
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        // Registers this object with the SDK singleton so its overrides receive the callbacks.
        QuickSDK.getInstance().setListener(this);
    }
    public override void onInitSuccess()
    {

    }
    public override void onInitFailed(ErrorMsg errMsg)
    {

    }

    public override void onLoginSuccess(UserInfo userInfo)
    {
        MonoSingleInstanceDontDestroy<SDKManager>.instance.SDKLogin(userInfo.uid, userInfo.userName, userInfo.token);
    }
    public override void onLoginFailed(ErrorMsg errMsg)
    {
    }

    public override void onSwitchAccountSuccess(UserInfo userInfo)
    {
        // Two Logout packets are queued through CEnvir before the new login is attempted.
        CEnvir.Enqueue(new Logout());
        CEnvir.Enqueue(new Logout());
        StartCoroutine(wairForLogin(userInfo.uid, userInfo.userName, userInfo.token));
    }

    IEnumerator wairForLogin(string id, string name, string token)
    {
        // Polls once per frame; the null test comes first, so ServerConnected is never read on a
        // null connection.
        while (Client.Envir.LoginEnvir.LOGEnvir.Connection == null || CEnvir.Stage != GameStage.Login || !Client.Envir.LoginEnvir.LOGEnvir.Connection.ServerConnected)
        {
            yield return null;
        }

        MonoSingleInstanceDontDestroy<SDKManager>.instance.SDKLogin(id, name, token);
    }

    public override void onLogoutSuccess()
    {
        CEnvir.Enqueue(new Logout());
        CEnvir.Enqueue(new Logout());
    }

    public override void onPaySuccess(PayResult payResult)
    {

    }

    public override void onPayCancel(PayResult payResult)
    {

    }

    public override void onPayFailed(PayResult payResult)
    {

    }


    public override void onExitSuccess()
    {
        // Once the SDK confirms exit, the game is closed through the same singleton.
        QuickSDK.getInstance().exitGame();
    }


    public override void onSucceed(string infos)
    {
    }

    public override void onFailed(string message)
    {
    }
}
