/*
 * Drives the voice channel panel, which shows either the room list or the current room panel.
 * InitChannelRoom fills the list from ChannelRoomListDataManager, or turns the first entry into an
 * empty placeholder. DelRoom handles a player leaving: it returns the local player to the list
 * when the leaver is them or the room owner, then clears or refreshes the list entries. The
 * pointer handlers report a right-button press to the map control.
 */
using Client.Scenes;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 和声频道功能
/// </summary>
public class VioceRoom : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    /// <summary>
    /// 频道列表
    /// </summary>
    public List<ChannelRoom> ChannelRoomList = new List<ChannelRoom>();
    /// <summary>
    /// 房间列表和Room是互斥的
    /// </summary>
    public GameObject Content;
    /// <summary>
    /// 房间信息
    /// </summary>
    public RoomInfo Room;
    /// <summary>
    /// 长按录音
    /// </summary>
    public Button VoiceButton;
    /// <summary>
    /// 倒计时7秒之后显示倒计时动画
    /// </summary>
    public Image DownCountImage;
    /// <summary>
    /// 倒计时显示
    /// </summary>
    public Text DownCountText;
    void Awake()
    {
        // Both panels start hidden; RoomInfo.Init or DelRoom later shows one of them.
        Content.SetActive(false);
        Room.gameObject.SetActive(false);
    }
    /// <summary>
    /// 初始化频道列表
    /// </summary>
    public void InitChannelRoom()
    {
        if (SingleInstance<ChannelRoomListDataManager>.instance.data.Count > 0)
        {
            Helpers.Constitute(ref ChannelRoomList, SingleInstance<ChannelRoomListDataManager>.instance.data.Count);
            for (var i = 0; i < ChannelRoomList.Count; i++)
            {
                ChannelRoomList[i].gameObject.SetActive(false);
                if (i < SingleInstance<ChannelRoomListDataManager>.instance.data.Count)
                {
                    ChannelRoomList[i].Init(SingleInstance<ChannelRoomListDataManager>.instance.data[i]);
                    ChannelRoomList[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // With no data, only the first entry is reused as a placeholder, and its m_data is
            // cleared, which DelRoom checks before touching an entry.
            if (ChannelRoomList.Count > 0)
            {
                ChannelRoomList[0].RoomName.text = "暂无列表，请创建房间";
                ChannelRoomList[0].RoomNumber.text = "人数:200人";
                ChannelRoomList[0].m_data = null;
            }
        }
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    public void DelRoom(string ExitName)
    {
        // When the local player or the room owner leaves, the local player exits the SDK room and
        // the view returns to the room list.
        if (ExitName == GameScene.Game.User.Name || ExitName == Room.RoomMaster)
        {
            //退出房间
            MonoSingleInstanceDontDestroy<GMESDKManager>.instance.ExitRoom();
            Content.SetActive(true);
            Room.gameObject.SetActive(false);
            GameScene.Game.ChatContentBox.CreateRoomButton.Visible = true;
            GameScene.Game.ChatContentBox.JoinRoomButton.Visible = true;
            GameScene.Game.ChatContentBox.ExitRoomButton.Visible = false;
        }
        foreach (var item in ChannelRoomList)
        {
            if (item.m_data != null)
            {
                // When the owner leaves, every entry that still has data is cleared. Entries are
                // hidden unless the list holds only one, so a single entry stays visible as the
                // placeholder.
                if (ExitName == Room.RoomMaster)
                {
                    if(ChannelRoomList.Count > 1)
                    {
                        item.gameObject.SetActive(false);
                    }
                    item.RoomName.text = "暂无列表，请创建房间";
                    item.RoomNumber.text = "人数:200人";
                    item.m_data = null;
                }
                else
                {
                    // Otherwise only the head count is redrawn, from the entry's stored data.
                    item.RoomNumber.text = item.m_data.RoomNumber.ToString();
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right && GameScene.Game != null)
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release writes Middle whatever button was pressed, undoing the Right set on press.
        if(GameScene.Game != null)
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
    }
}
