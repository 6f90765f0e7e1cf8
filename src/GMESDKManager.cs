/*
 * Wraps the voice SDK as a persistent singleton for two features: a live voice room and
 * push-to-talk clips sent through chat. InitSDK must run first, since it stores the user ID as
 * OpenID, which every auth buffer from GetAuthBuffer needs; it also applies the clip auth, empties
 * the local Voice folder and subscribes the completion handlers. A clip goes StartRecord,
 * StopRecord, OnRecordFileComplete, upload, then OnUploadFileComplete, which enqueues a Chat
 * packet tagged with currentChatMode. Playback goes DownLoadVoice, OnDownloadFileComplete, then
 * PlayVoice, while Update polls the SDK every frame so these handlers can be raised.
 */
using Client.Envir;
using Client.Scenes;
using Client.Scenes.Views;
using GME;
using Library;
using Library.Network.ClientPackets;
using SingleInstance;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Gme语音管理
/// </summary>
public class GMESDKManager:MonoSingleInstanceDontDestroy<GMESDKManager>
{
    /// <summary>
    /// Parsed with int.Parse in GetAuthBuffer, so it must stay a decimal number or every auth
    /// buffer build throws.
    /// </summary>
    public string APPID = "0000000000";
    public string OpenID = "";
    //两个字符串需与后台匹配
    public string AuthKey = "YOUR_GME_AUTH_KEY";//公钥，加密生成authBuffer时需
    public byte[] authBuffer;//鉴权缓存
    /// <summary>
    /// LongPress writes this when recording starts, and it is read only when the upload finishes,
    /// so the clip goes to the channel chosen at record time.
    /// </summary>
    public ChatMode currentChatMode { get; set; }
    #region SDK方法
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitSDK(int userID)
    {
        OpenID = userID.ToString();
        int ret = ITMGContext.GetInstance().Init(APPID, OpenID);
        // On failure nothing below runs: no auth is applied, the Voice folder is not prepared and
        // no handlers are subscribed, so later calls get no callbacks.
        if (ret != QAVError.OK)
        {
            Debug.LogError("SDK初始化失败:" + ret.ToString());
            return;
        }
        Debug.LogError("语音SDK初始化成功:" + ret.ToString());
        // Built with a null room ID because clip auth is not tied to a room; OpenID is already set
        // by the assignment above.
        byte[] buff = GetAuthBuffer(null);
        ITMGContext.GetInstance().GetPttCtrl().ApplyPTTAuthbuffer(buff);
        ITMGContext.GetInstance().GetPttCtrl().SetMaxMessageLength(58000);
        // Also creates the Voice folder when it is missing, which StartRecord relies on for its
        // output path.
        DeleteVoiceFile();
        // Handlers are added with +=, so each successful InitSDK call adds another subscription to
        // every event.
        ITMGContext.GetInstance().OnEnterRoomCompleteEvent += OnEnterRoomComplete;
        ITMGContext.GetInstance().OnExitRoomCompleteEvent += OnExitRoomComplete;
        ITMGContext.GetInstance().OnEndpointsUpdateInfoEvent += OnEndpointsUpdateInfo;
        ITMGContext.GetInstance().GetPttCtrl().OnRecordFileComplete += OnRecordFileComplete;
        ITMGContext.GetInstance().GetPttCtrl().OnUploadFileComplete += OnUploadFileComplete;
        ITMGContext.GetInstance().GetPttCtrl().OnDownloadFileComplete += OnDownloadFileComplete;
        ITMGContext.GetInstance().GetPttCtrl().OnPlayFileComplete += OnPlayFileComplete;
    }

    //生成一个鉴权Buffer
    public byte[] GetAuthBuffer(string RoomID)
    {
        // APPID, OpenID and the key are the same for the whole session; only the room ID differs
        // between the room buffer for JoinRoom and the clip buffer for InitSDK.
        byte[] genAuthBuffer = QAVAuthBuffer.GenAuthBuffer(int.Parse(APPID), RoomID, OpenID, AuthKey);
        return genAuthBuffer;
    }

    /// <summary>
    /// SDK回调Update
    /// </summary>
    public void Update()
    {
        ITMGContext.GetInstance().Poll();
    }
    #region 房间
    /// <summary>
    /// 加入房间
    /// </summary>
    public void JoinRoom(string roomID)
    {
        // Each room gets its own auth buffer built from its ID; the result arrives later in
        // OnEnterRoomComplete, not as a return value.
        ITMGContext.GetInstance().EnterRoom(roomID, ITMGRoomType.ITMG_ROOM_TYPE_FLUENCY, GetAuthBuffer(roomID));
    }
    /// <summary>
    /// 加入房间回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="errInfo"></param>
    private void OnEnterRoomComplete(int err, string errInfo)
    {
        
        if (err != 0)
        {
            Debug.LogError("错误码:" + err.ToString() + " 错误信息:" + errInfo);
        }
        else
        {
            Debug.LogError("进房成功");
            // Setting isOn raises RoomInfo's onValueChanged listeners only when the value actually
            // changes, so the explicit SetMic and SetSpeaker calls below still enable both devices
            // when the toggles were already on.
            GameScene.Game.ChatContentBox.Room.Room.MicrophoneToggle.isOn = true;
            GameScene.Game.ChatContentBox.Room.Room.SpeakerToggle.isOn = true;
            SetMic(true);
            SetSpeaker(true);
        }
    }
    /// <summary>
    /// 判断是否进入某房间
    /// </summary>
    public bool IsRoomEnter()
    {
        return ITMGContext.GetInstance().IsRoomEntered();
    }
    /// <summary>
    /// 开启麦克风
    /// </summary>
    /// <param name="state"></param>
    public void SetMic(bool state)
    {
        ITMGContext.GetInstance().GetAudioCtrl().EnableMic(state);
    }
    /// <summary>
    /// 开启扬声器
    /// </summary>
    /// <param name="state"></param>
    public void SetSpeaker(bool state)
    {
        ITMGContext.GetInstance().GetAudioCtrl().EnableSpeaker(state);
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    public void ExitRoom()
    {
        ITMGContext.GetInstance().ExitRoom();
    }
    /// <summary>
    /// 退出房间回调
    /// </summary>
    private void OnExitRoomComplete()
    {
        Debug.LogError("退出房间成功");
    }

    /// <summary>
    /// 房间成员回调
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="count"></param>
    /// <param name="OpenIdList"></param>
    private void OnEndpointsUpdateInfo(int eventID, int count, string[] OpenIdList)
    {
        switch (eventID)
        {
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_ENTER: //有人进入房间
                break;
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_EXIT://有人退出事件
                break;
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_HAS_AUDIO://麦克风有声音
                break;
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_NO_AUDIO://麦克风没有声音
                break;
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO: //摄像头有图像
                break;
            case EndpointsUpdateInfoEvent.QAV_EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO://摄像头无图像
                break;
            default:
                break;
        }
    }
    #endregion
    #region 屏蔽列表
    /// <summary>
    /// 添加屏蔽列表
    /// </summary>
    /// <param name="openId"></param>
    public void AddAudioBlack(string openId)
    {
        ITMGContext.GetInstance().GetAudioCtrl().AddAudioBlackList(openId);
    }
    /// <summary>
    /// 移除屏蔽列表
    /// </summary>
    /// <param name="openId"></param>
    public void RemoveAudiBlack(string openId)
    {
        ITMGContext.GetInstance().GetAudioCtrl().RemoveAudioBlackList(openId);
    }
    #endregion
    #region 和声板长语音
    /// <summary>
    /// 开始录音
    /// </summary>
    public void StartRecord()
    {
        // The clip is named after the current tick count inside the Voice folder, so each
        // recording gets a new file, and its path comes back through OnRecordFileComplete.
        ITMGContext.GetInstance().GetPttCtrl().StartRecording(string.Format("{0}/Voice/{1}.silk", Application.persistentDataPath, DateTime.Now.Ticks.ToString()));
    }
    /// <summary>
    /// 结束录音
    /// </summary>
    public void StopRecord()
    {
        ITMGContext.GetInstance().GetPttCtrl().StopRecording();
    }
    /// <summary>
    /// 录音回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="filePath"></param>
    private void OnRecordFileComplete(int code, string filePath)
    {
        if (code == 0)
        {
            // A successful recording is uploaded straight away; its file ID arrives in
            // OnUploadFileComplete.
            ITMGContext.GetInstance().GetPttCtrl().UploadRecordedFile(filePath);
        }
        else
        {
            Debug.LogError(string.Format("录音失败，参数为  {0}", code));
            // Only this code shows the player a hint in chat; every other failure is just logged.
            if (code == 4103)
            {
                GameScene.Game.ReceiveChat("录音时间太短,请重新录音！", MessageType.Hint);
            }
        }
    }

    /// <summary>
    /// 上传录音回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="filePath"></param>
    /// <param name="fileId"></param>
    private void OnUploadFileComplete(int code, string filePath, string fileId)
    {
        if (code == 0)
        {
            Debug.LogError(fileId);
            MessageType _type = MessageType.Normal;
            // Local and any mode not listed here both send as MessageType.Normal.
            switch (currentChatMode)
            {
                case ChatMode.Local:
                    _type = MessageType.Normal;
                    break;
                case ChatMode.Group:
                    _type = MessageType.Group;
                    break;
                case ChatMode.Guild:
                    _type = MessageType.Guild;
                    break;
                case ChatMode.Shout:
                    _type = MessageType.Shout;
                    break;
                case ChatMode.Global:
                    _type = MessageType.Global;
                    break;
                default:
                    break;
            }
            // Text carries the uploaded file ID, not typed text, and Voice = 1 marks the packet as
            // a clip; DownLoadVoice later takes such an ID to fetch it. The duration is in
            // milliseconds and uses integer division, so 3500 ms is sent as 3 seconds and anything
            // under 1000 ms as 0.
            CEnvir.Enqueue(new Library.Network.ClientPackets.Chat { Text = fileId, type = _type, Voice = 1, second = GetVoiceDuration(filePath) / 1000 });
        }
        else
        {
            Debug.LogError(string.Format("上传失败，参数为  {0}", code));
        }
    }

    /// <summary>
    /// 下载录音
    /// </summary>
    /// <param name="fileId"></param>
    /// <param name="filePath"></param>
    public void DownLoadVoice(string fileId, string filePath)
    {
        ITMGContext.GetInstance().GetPttCtrl().DownloadRecordedFile(fileId, filePath);
    }
    /// <summary>
    /// 下载录音回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="filePath"></param>
    /// <param name="fileId"></param>
    private void OnDownloadFileComplete(int code, string filePath, string fileId)
    {
        if (code == 0)
        {
            Debug.LogError("下载成功");
            // A finished download plays at once, so DownLoadVoice acts as download-and-play.
            PlayVoice(filePath);
        }
        else
        {
            Debug.LogError(string.Format("下载失败，参数为  {0}", code));
        }
    }
    /// <summary>
    /// 播放录音
    /// </summary>
    /// <param name="filePath"></param>
    public void PlayVoice(string filePath)
    {
        ITMGContext.GetInstance().GetPttCtrl().PlayRecordedFile(filePath);
    }

    /// <summary>
    /// 播放录音回调
    /// </summary>
    /// <param name="code"></param>
    /// <param name="filePath"></param>
    private void OnPlayFileComplete(int code, string filePath)
    {
        if (code == 0)
        {
            Debug.LogError("播放成功");
        }
        else
        {
            Debug.LogError(string.Format("播放失败，参数为  {0}", code));
        }
    }

    /// <summary>
    /// 停止播放录音
    /// </summary>
    public void StopPlayVocie()
    {
        ITMGContext.GetInstance().GetPttCtrl().StopPlayFile();
    }
    /// <summary>
    /// 获取录音的时长(unit: ms)
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public int GetVoiceDuration(string filePath)
    {
        return ITMGContext.GetInstance().GetPttCtrl().GetVoiceFileDuration(filePath);
    }
    /// <summary>
    /// 删除Voice文件中所有文件
    /// </summary>
    public void DeleteVoiceFile()
    {
        string path = Application.persistentDataPath + "/Voice";
        // Created when missing so both the sweep below and later recordings have a folder to use.
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);
        try
        {
            // Subfolders are removed recursively and files one by one, so the Voice folder itself
            // stays in place but empty.
            foreach (System.IO.FileSystemInfo fileSys in dir.GetFileSystemInfos())
            {
                if (fileSys is System.IO.DirectoryInfo)
                {
                    System.IO.DirectoryInfo subdir = new System.IO.DirectoryInfo(fileSys.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
                else
                {
                    System.IO.File.Delete(fileSys.FullName);
                }
            }
        }
        catch (Exception e)
        {
            // Any failure is rethrown as a plain Exception carrying only the message text, so the
            // original exception type and stack trace are not passed on.
            throw new Exception(e.Message);
        }
    }
    #endregion
    #endregion

}
