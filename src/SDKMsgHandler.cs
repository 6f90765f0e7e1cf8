/*
 * Keeps a message-receiver object alive across scene loads, quits the application on request, and
 * leaves any GMESDKManager room when the application quits.
 */
using Client.Controls;
using Client.Scenes;
using UnityEngine;

public class SDKMsgHandler : MonoBehaviour
{
    /// <summary>
    /// 具体消息处理
    /// </summary>

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoginSuccess(string s)
    {
    }

    public void QiutGame()
    {
        Application.Quit();
    }

    public void LoginReturn(string s)
    {
    }

    public void LoginErrod()
    {
    }

    public void PaySuccessd(string s)
    {
    }

    /// <summary>
    /// The room is exited only if IsRoomEnter reports one entered.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (GMESDKManager.instance.IsRoomEnter())
        {
            GMESDKManager.instance.ExitRoom();
        }
    }

}
