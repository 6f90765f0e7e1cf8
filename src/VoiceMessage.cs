using Library;
using Library.Network.ClientPackets;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话框中的语音消息
/// </summary>
public class VoiceMessage : MonoBehaviour
{
    /// <summary>
    /// 语音文件地址
    /// </summary>
    private string FileUrl = "";
    public Text Time;
    public Button myButton;
    private string filePath = "";
    void Awake()
    {
        myButton.onClick.AddListener(ButtonOnClick);
    }
    /// <summary>
    /// 设置语音文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="second"></param>
    public void SetData(string url,int second)
    {
        FileUrl = url;
        // The duration is shown as given, e.g. 5 becomes "5s".
        Time.text = second.ToString() + "s";
    }
    /// <summary>
    /// 点击播放
    /// </summary>
    private void ButtonOnClick()
    {
        // A null or empty URL means there is nothing to play, so the click is ignored.
        if (FileUrl != "" && FileUrl != null)
        {
            //判断是否下载过,没下载过直接下载.下载过直接播放
            if(filePath == "" || filePath == null)
            {
                // filePath is set before the download finishes; a later click downloads again
                // if the file is not there yet.
                filePath = string.Format("{0}/Voice/{1}.silk", Application.persistentDataPath, System.DateTime.Now.Ticks.ToString());
                MonoSingleInstanceDontDestroy<GMESDKManager>.instance.DownLoadVoice(FileUrl, filePath);
            }
            else if (!System.IO.File.Exists(filePath))
            {
                MonoSingleInstanceDontDestroy<GMESDKManager>.instance.DownLoadVoice(FileUrl, filePath);
            }
            else
            {
                MonoSingleInstanceDontDestroy<GMESDKManager>.instance.PlayVoice(filePath);
            }
        }
    }
}
