using SingleInstance;
using UnityEngine;
using Client.Envir.LoginEnvir;
using Library;
using Library.Plugins;
using Library.Plugins.ULinqPlugins;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client;
using Client.Envir;
using Client.Scenes.LobbyScene;
using Client.UserModels;
using Client.ClientControls;
using Client.Controls;
using Client.Scenes;
using Client.Envir.GuildEnvir;

/// <summary>
/// Persistent singleton that owns the one SDKInterface. Game code goes through these wrappers
/// rather than calling the SDK directly.
/// </summary>
public class SDKManager : MonoSingleInstanceDontDestroy<SDKManager>
{
    /// <summary>
    /// 游戏密码
    /// </summary>
    [HideInInspector]
    public string PassWord { get; set; }

    /// <summary>
    /// 启动标识
    /// </summary>
    private bool b_Init;

    /// <summary>
    /// 启动初始化
    /// </summary>
    protected override void Awake()
    {
        // Init as written always returns true, so the object is kept. A false result would destroy
        // it.
        b_Init = Init();
        if (!b_Init) Destroy(gameObject);
    }

    /// <summary>
    /// SDK接口
    /// </summary>
    public SDKInterface sdkInterface;

    /// <summary>
    /// sdk初始化
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        // The Quick channel implementation is always chosen here. SDKLogin relies on this by
        // casting to QuickSDKManager.
        sdkInterface = new QuickSDKManager();

        if (sdkInterface != null)//  类型1. 编辑器 2. iphone已接入IAP  3.iphone未接入IAP 4. iphone非直购支付  5.android 渠道相应类型
        {
            sdkInterface.InitSDK();
        }
        return true;
    }


    //发起登录
    public void Login()
    {
        // sdkInterface is a public field and can be cleared from outside. The guard turns calls
        // made after that into no-ops.
        if (sdkInterface != null)
        {
            sdkInterface.Login();
        }
    }

    //发起登出
    public void LoginOut()
    {
        if (sdkInterface != null)
        {
            sdkInterface.LoginOut();
        }
    }

    //安卓请求权限
    public void InitPermissions()
    {
        if (sdkInterface != null)
        {
            sdkInterface.InitPermissions();
        }
    }


    /// <summary>
    /// sdk登录
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="token"></param>
    public void SDKLogin(string id, string name, string token)
    {
        ((QuickSDKManager)sdkInterface).userID = id;
        ((QuickSDKManager)sdkInterface).userName = name;
        ((QuickSDKManager)sdkInterface).token = token;
        // The user fields above are set first, so GetUserID already returns this id while the
        // login is handled. The casts throw InvalidCastException if sdkInterface is any other
        // type.
        sdkInterface.GetLoginReturn(sdkInterface.GetPlatFormID(), id, token);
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
    public void SendInfo(int GameRole, string serverID, string serverName, string gameRoleName, string gameRoleID, string gameRoleBalance, string vipLevel, string gameRoleLevel, string partyName, string roleCreateTime, string gameRoleGender, string gameRolePower, string partyId, string professionId, string profession, string partyRoleId, string partyRoleName, string friendlist)
    {
        if (sdkInterface != null)
        {
            sdkInterface.SendInfo(GameRole, serverID, serverName, gameRoleName, gameRoleID, gameRoleBalance, vipLevel, gameRoleLevel, partyName, roleCreateTime, gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId, partyRoleName, friendlist);
        }
    }

    /// <summary>
    /// 发起支付
    /// </summary>
    /// <param name="goodsID">道具id</param>
    /// <param name="goodsName">道具名称</param>
    /// <param name="amount">充值金额</param>
    /// <param name="count">购买个数</param>
    /// <param name="price">价格</param>
    /// <param name="quantifier">价格单位</param>
    /// <param name="goodsDesc">道具描述</param>
    public void Pay(string goodsID, string goodsName, float amount, int count, float price, string quantifier, string goodsDesc)
    {
        if (sdkInterface != null)
        {
            sdkInterface.Pay(goodsID, goodsName, amount, count, price, quantifier, goodsDesc);
        }
    }
}
