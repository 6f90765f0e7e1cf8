/*
 * Connects the game to QuickSDK on Android: initialization captures the current Unity activity and
 * creates the EventHandle object, and the other overrides pass login, logout, exit, role reports
 * and payments to the QuickSDK singleton. Role and order data come from the signed-in user in
 * Game.User and from CEnvir server settings. InitSDK must run before InitPermissions, because
 * InitPermissions calls into the activity object that Call stores. The user ID, name and token
 * fields are written from outside by SDKManager.SDKLogin.
 */
using UnityEngine;
using quicksdk;
using Client.Envir;
using static Client.Scenes.GameScene;
using Client.Controls;

public class QuickSDKManager : SDKInterface
{
    public string userName = "";
    public string token = "";
    /// <summary>
    /// Unity's current Android activity; null until Call has run.
    /// </summary>
    AndroidJavaObject loginAndroidObj;

    /// <summary>
    /// Reads the static currentActivity field of UnityPlayer; the using block disposes only the
    /// class handle, while the activity object is kept in loginAndroidObj.
    /// </summary>
    public override void Call()
    {
        Debug.LogError("调用android ");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            loginAndroidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        Debug.LogError("调用android完毕");
    }

    public override void InitPermissions()
    {
        loginAndroidObj.Call("InitPermissions");
    }

    /// <summary>
    /// Call runs first so the activity object exists before any permission request; the EventHandle
    /// component is created on a new GameObject named EventHandle.
    /// </summary>
    public override void InitSDK()
    {
        Call();
        //sdk初始化，须添加
        new GameObject("EventHandle").AddComponent<EventHandle>();
    }

    public override void Login()
    {
        QuickSDK.getInstance().login();

    }

    public override void LoginOut()
    {
        //登出
        QuickSDK.getInstance().logout();
    }

    /// <summary>
    /// When the channel supplies its own exit dialog, exit is requested at once; otherwise a Yes/No
    /// message box is set up and only its Yes button triggers exit.
    /// </summary>
    public override void Exit()
    {

        //退出
        if (QuickSDK.getInstance().isChannelHasExitDialog())
        {
            QuickSDK.getInstance().exit();
        }
        else
        {
            //弹出退出选项框
            var Ret = DXManager.InitObject<DXMessageBox>();
            Ret.message = "请确认是否退出游戏！";
            Ret.caption = "退出游戏";
            Ret.buttons = DXMessageBoxButtons.YesNo;
            Ret.YesButton.MouseClick += (o, e) =>
            {
                QuickSDK.getInstance().exit();
            };
        }

    }

    public override void SendInfo(int GameRole, string serverID, string serverName, string gameRoleName, string gameRoleID, string gameRoleBalance, string vipLevel, string gameRoleLevel, string partyName, string roleCreateTime, string gameRoleGender, string gameRolePower, string partyId, string professionId, string profession, string partyRoleId, string partyRoleName, string friendlist)
    {
        GameRoleInfo gameRoleInfo = new GameRoleInfo
        {
            serverID = serverID,//区服ID，必传
            serverName = serverName,//区服名称，必传
            gameRoleName = gameRoleName,//角色名，必传
            gameRoleID = gameRoleID,//角色ID，必传
            gameRoleBalance = gameRoleBalance,//角色余额，必传 如果没有 传入"0"
            vipLevel = vipLevel,//VIP等级，必传
            gameRoleLevel = gameRoleLevel,//角色等级，必传
            partyName = partyName,//工会，非必传，如果没有传入"无"
            roleCreateTime = roleCreateTime,//创建角色时间， 10位时间戳，必传 （斗鱼传入开服时间）
            gameRoleGender = gameRoleGender,//性别 可填 男 女

            // 以下参数为QuickSDK 2.6.1及之后版本 需要传入参数
            gameRolePower = gameRolePower,//角色战力
            partyId = partyId,//添加partyId参数，如果没有，可以传入0 (0=null=""=undefined)
            //以下参数为QuickSDK 3.0.0及之后版本 需要传入参数，特别是注意：professionId和profession,必须要传正确数值
            professionId = professionId,//角色职业ID，必传1平台需要
            profession = profession,//角色职业名称， 必传
            partyRoleId = partyRoleId,//角色在帮会中Id 没有传0，必传
            partyRoleName = partyRoleName,//角色在帮会中名称 没有传"无"，必传
            friendlist = friendlist,//好友关系列表
        };

        

        //GameRoleType 角色接口类型，创建角色:GameRoleType.GameRoleType_Create; 登录游戏:GameRoleType.GameRoleType_Login;角色升级:GameRoleType.GameRoleType_LevelUp
        //官网说明 http://www.quicksdk.net/connectGame_unity3d.html
        // 3.0.0版新接入规范 http://www.quicksdk.net/connectGame_302.html
        switch (GameRole)
        {
            // GameRole 0 reports a new role, 1 entering the game and 2 a role update; any other
            // value builds the info object but sends nothing.
            case 0:
                QuickSDK.getInstance().createRole(gameRoleInfo);
                break;
            case 1:
                QuickSDK.getInstance().enterGame(gameRoleInfo);
                break;
            case 2:
                QuickSDK.getInstance().updateRole(gameRoleInfo);
                break;
            default:
                break;
        }
    }

    public override void Pay(string goodsID, string goodsName, float amount, int count, float price, string quantifier, string goodsDesc)
    {

        // The caller order ID joins the current year, month, day, hour, minute and second, each as
        // its plain integer text with no padding or separator, followed by the user's SoleID.
        string CPID = System.DateTime.Now.Year.ToString()
            + System.DateTime.Now.Month.ToString()
            + System.DateTime.Now.Day.ToString() + System.DateTime.Now.Hour.ToString()
            + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString()
            + Game.User.SoleID;

        // extrasParams packs six semicolon-separated values in this order: goods ID, FakeServerID,
        // SoleID, user name, platform ID and ServerID.
        OrderInfo orderInfo = new OrderInfo
        {
            goodsID = goodsID,//【必传】道具id(8位以内) 可根据平台方统一标志去定义id
            goodsName = goodsName,//【必传】道具名称 
            amount = amount,//【必传】金额 单位元 货币可根据平台方统一标志去定义金额 ,
            count = count, //【必传】 购买道具的数量
            cpOrderID = CPID,
            //开发者自定义祥光参数，会在发送玩家游戏币的时候回传给游戏开发者 （0=null=""=undefined） 解析符 都用;隔开!
            extrasParams = goodsID + ";" + CEnvir.FakeServerID + ";" 
            + Game.User.SoleID + ";" 
            + Game.User.Name 
            + ";" + GetPlatFormID()+";"+ CEnvir.ServerID,
            price = price,//【必传】价格，人民币与美元比例为6.14314:1 参考 http://www.boc.cn/sourcedb/whpj/ 传入的单位是 人民币
            quantifier = quantifier,//【必传】价格单位 建议传入示例 钻石 金币 现金...
            goodsDesc = goodsDesc,//【必传】道具描述
            callbackUrl = "http://channel.gamehost.example/api/Channel/notify"//【可传入】共用回调地址 不推荐使用
        };

        // Role data for the payment is read from Game.User instead of from parameters; power,
        // party IDs, party role name and friend list are sent as fixed values.
        GameRoleInfo gameRoleInfo = new GameRoleInfo
        {
            serverID = CEnvir.FakeServerID.ToString(),//区服ID，必传
            serverName = CEnvir.ServerName,//区服名称，必传
            gameRoleName = Game.User.Name,//角色名，必传
            gameRoleID = Game.User.SoleID.ToString(),//角色ID，必传
            gameRoleBalance = Game.User.GoldBar.ToString(),//角色余额，必传 如果没有 传入"0"
            vipLevel = Game.User.VipLevel.ToString(),//VIP等级，必传
            gameRoleLevel = Game.User.Level.ToString(),//角色等级，必传
            partyName = Game.User.GuildRank,//工会，非必传，如果没有传入"无"
            roleCreateTime = Game.User.CreateTime,//创建角色时间， 10位时间戳，必传 （斗鱼传入开服时间）
            gameRoleGender = Game.User.Gender.ToString(),//性别 可填 男 女

            // 以下参数为QuickSDK 2.6.1及之后版本 需要传入参数
            gameRolePower = "0",//角色战力
            partyId = "0",//添加partyId参数，如果没有，可以传入0 (0=null=""=undefined)
            //以下参数为QuickSDK 3.0.0及之后版本 需要传入参数，特别是注意：professionId和profession,必须要传正确数值
            professionId = ((int)Game.User.Class).ToString(),//角色职业ID，必传
            profession = Game.User.Class.ToString(),//角色职业名称， 必传
            partyRoleId = "0",//角色在帮会中Id 没有传0，必传
            partyRoleName = "无",//角色在帮会中名称 没有传"无"，必传
            friendlist = "无",//好友关系列表
        };

        //官网说明
        //http://www.quicksdk.net/pay_ios.html
        //物品开放销售前请先完成支付流程测试

        QuickSDK.getInstance().pay(orderInfo, gameRoleInfo);
    }

    /// <summary>
    /// The platform ID comes from Config; the same value is put into extrasParams and passed to the
    /// login packet by SDKManager.SDKLogin.
    /// </summary>
    public override int GetPlatFormID()
    {
        return Config.PlatFormID;
    }

    //QuickSDK 用户中心ID
    public override string GetUserID()
    {
        // Returns the userID inherited from SDKInterface, which stays empty until
        // SDKManager.SDKLogin assigns it.
        return userID;
    }

    /// <summary>
    /// Adds nothing to the base behavior, which builds and queues the login packet.
    /// </summary>
    public override void GetLoginReturn(int PlatForm, string uid, string token)
    {
        base.GetLoginReturn(PlatForm, uid, token);
    }
}
