/*
 * Shows the voice room the player is in and links its microphone and speaker toggles to the SDK
 * manager. Init swaps the chat box from the room list to this panel and switches the create, join
 * and exit buttons. It then fills in the room name, ID, head count and one RoomPlayer entry per
 * player name.
 */
using Client.Scenes;
using Library;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房间信息
/// </summary>
public class RoomInfo : MonoBehaviour
{
    /// <summary>
    /// 房间列表
    /// </summary>
    public List<RoomPlayer> roomPlayers = new List<RoomPlayer>();
    /// <summary>
    /// 房间名字
    /// </summary>
    public Text RoomName;
    /// <summary>
    /// 显示房间号
    /// </summary>
    public Text RoomID;
    /// <summary>
    /// 显示房间人数
    /// </summary>
    public Text RoomPeopleNumber;
    /// <summary>
    /// 房主名字
    /// </summary>
    public string RoomMaster;
    /// <summary>
    /// 麦克风
    /// </summary>
    public Toggle MicrophoneToggle;
    /// <summary>
    /// 扬声器
    /// </summary>
    public Toggle SpeakerToggle;
    /// <summary>
    /// Listeners are registered in Awake, so any later change of isOn, including the one made after
    /// entering a room, reaches SetMic and SetSpeaker.
    /// </summary>
    void Awake()
    {
        //加入麦克风按钮
        MicrophoneToggle.onValueChanged.AddListener(MicrophoneToggleChange);
        //加入扬声器按钮
        SpeakerToggle.onValueChanged.AddListener(SpeakerToggleChange);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="info"></param>
    public void Init(ClientRoomInfo info)
    {
        GameScene.Game.ChatContentBox.Room.Content.gameObject.SetActive(false);
        GameScene.Game.ChatContentBox.Room.Room.gameObject.SetActive(true);
        GameScene.Game.ChatContentBox.CreateRoomButton.Visible = false;
        GameScene.Game.ChatContentBox.JoinRoomButton.Visible = false;
        GameScene.Game.ChatContentBox.ExitRoomButton.Visible = true;
        // Kept for VioceRoom.DelRoom, which compares the leaving player's name with it to decide
        // how the list is updated.
        RoomMaster = info.RoomMaster;
        RoomName.text = "房间名：" + info.RoomName;
        RoomID.text = "房间号：" + info.Index;
        RoomPeopleNumber.text = "房间内人数：" + info.AllPlayerName.Count;
        Helpers.Constitute(ref roomPlayers, info.AllPlayerName.Count);
        // Every entry is hidden first and re-shown only when it has a name at that index, so
        // entries beyond the name count stay hidden; with two names and five entries, entries 2 to
        // 4 remain off.
        for (var i = 0; i < roomPlayers.Count; i++)
        {
            roomPlayers[i].gameObject.SetActive(false);
            if (i < info.AllPlayerName.Count)
            {
                roomPlayers[i].playerName.text = info.AllPlayerName[i];
                roomPlayers[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 麦克风开关
    /// </summary>
    /// <param name="value"></param>
    public void MicrophoneToggleChange(bool value)
    {
        MonoSingleInstanceDontDestroy<GMESDKManager>.instance.SetMic(value);
    }
    /// <summary>
    /// 扬声器开关
    /// </summary>
    /// <param name="value"></param>
    public void SpeakerToggleChange(bool value)
    {
        MonoSingleInstanceDontDestroy<GMESDKManager>.instance.SetSpeaker(value);
    }
}
