/*
 * Base for platform SDK bridges: every hook is an empty or default virtual except GetLoginReturn,
 * which turns an SDK login result into a game login packet for the login queue. Subclasses
 * override only what their platform supports.
 */
using Library.Network.ClientPackets;
using Client.Envir.LoginEnvir;

public class SDKInterface
{
    /// <summary>
    /// Platform user ID; the base GetUserID ignores it and returns an empty string, so a subclass
    /// must override GetUserID to expose it.
    /// </summary>
    public string userID = "";

    public virtual void Call()
    { }

    public virtual void InitSDK()
    { }


    public virtual void Login()
    { }

    public virtual void LoginOut()
    { }

    public virtual void Exit()
    { }

    public virtual void InitPermissions()
    { }

    public virtual string GetUserID()
    {
        return string.Empty;
    }

    public virtual string GetPlatName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Zero is the platform ID whenever a subclass does not override this.
    /// </summary>
    public virtual int GetPlatFormID()
    {
        return 0;
    }


    /// <summary>
    /// Uses the SDK user ID as the login ID and the SDK token as the checksum, with the password
    /// taken from the SDKManager singleton, so that singleton must exist before this runs.
    /// </summary>
    public virtual void GetLoginReturn(int PlatForm, string uid, string token)
    {
        Library.Network.ClientPackets.Login field = new Library.Network.ClientPackets.Login
        {
            LoginID = uid,
            Password = SingleInstance.MonoSingleInstanceDontDestroy<SDKManager>.instance.PassWord,
            CheckSum = token,
            PlatFormID = PlatForm
        };
        Client.Envir.CEnvir.LoginID = uid;
        LOGEnvir.Enqueue(field);
    }

    /// <summary>
    /// 角色信息上报
    /// </summary>
    /// <param name="GameRole">登录状态</param>
    /// <param name="serverID">服id</param>
    /// <param name="serverName">服务器名</param>
    /// <param name="gameRoleName">角色名</param>
    /// <param name="gameRoleID">角色id</param>
    /// <param name="gameRoleBalance">角色的游戏内余额，如果没有传入"0"</param>
    /// <param name="vipLevel">vip等级</param>
    /// <param name="gameRoleLevel">玩家等级</param>
    /// <param name="partyName">公利</param>
    /// <param name="roleCreateTime">角色创建时间，10位的时间戳</param>
    /// <param name="gameRoleGender">性别</param>
    /// <param name="gameRolePower">玩家战斗力</param>
    /// <param name="partyId">好友关系上报时必传,不穿"无"</param>
    /// <param name="professionId">职业Id </param>
    /// <param name="profession">职业</param>
    /// <param name="partyRoleId">好友关系上报时必传,不穿"无"</param>
    /// <param name="partyRoleName">好友关系上报时必传,不穿"无"</param>
    /// <param name="friendlist">好友关系上报时必传,不穿"无"</param>

    public virtual void SendInfo(int GameRole, string serverID, string serverName, string gameRoleName, string gameRoleID, string gameRoleBalance, string vipLevel, string gameRoleLevel, string partyName, string roleCreateTime, string gameRoleGender, string gameRolePower, string partyId, string professionId, string profession, string partyRoleId, string partyRoleName, string friendlist)
    { }

    /// <summary>
    /// The base version sends nothing; a payment happens only in subclasses such as
    /// QuickSDKManager.
    /// </summary>
    public virtual void Pay(string goodsID, string goodsName, float amount, int count, float price, string quantifier, string goodsDesc)
    {
        //官网说明
        // http://www.quicksdk.net/pay_ios.html?173
        // http://www.quicksdk.net/pay_interface.html?173 
        //物品开放销售前请先完成支付流程测试
    }
}
