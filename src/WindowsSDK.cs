/// <summary>
/// 电脑端登录
/// </summary>
public class WindowsSDK : SDKInterface
{

}
