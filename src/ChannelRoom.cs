/*
 * Keeps a list of channel rooms in step with the server and shows each one as a clickable row.
 * ChannelRoomListDataManager sends a request with OpenChannelRoom, then folds each RoomList packet
 * into its ChannelRoomListData entries. Each ChannelRoom row binds to one entry through Init.
 * Clicking a bound row opens CreateOrJoinRoomBox with that room's ID filled in.
 */
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChannelRoom : MonoBehaviour {

    public Text RoomName;
    public Text RoomNumber;
    public Button mybutton;
    public ChannelRoomListData m_data;
    void Awake()
    {
        // The listener is added once per row, and OnButtonClick reads m_data at click time, so a
        // row that is re-bound by a later Init call acts on the new entry.
        mybutton.onClick.AddListener(OnButtonClick);
    }
    
    public void Init(ChannelRoomListData data)
    {
        m_data = data;
        // Init with null leaves the old label text but still shows the row, and OnButtonClick then
        // does nothing.
        if(m_data != null)
        {
            RoomName.text = data.RoomName;
            // The label is the fixed prefix followed by the count, so a count of 3 shows as
            // "人数：3".
            RoomNumber.text = "人数：" + data.RoomNumber.ToString();
        }
        gameObject.SetActive(true);
    }

    public void OnButtonClick()
    {
        if(m_data != null)
        {
            // The box is made visible before its fields are set. RoomState 2 goes with the ID
            // label and the prefilled room ID.
            GameScene.Game.CreateOrJoinRoomBox.Visible = true;
            GameScene.Game.CreateOrJoinRoomBox.RoomNameLable.Text = "房间号：";
            GameScene.Game.CreateOrJoinRoomBox.roomState = 2;
            GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().text = m_data.RoomID.ToString();
            // Later typing is limited to integers, and the prefilled text is RoomID written as a
            // decimal number.
            GameScene.Game.CreateOrJoinRoomBox.RoomNameText.TextBox.GetComponent<InputField>().contentType = InputField.ContentType.IntegerNumber;
        }
    }

}

public class ChannelRoomListData
{
    string m_roomName;
    int m_roomID;
    int m_roomNumber;
    public string RoomName
    {
        get { return m_roomName; }
    }
    public int RoomID
    {
        get { return m_roomID; }
    }
    public int RoomNumber
    {
        get { return m_roomNumber; }
    }

    /// <summary>
    /// The constructor and Update copy the same three fields, so an entry updated in place matches
    /// a newly built one. RoomIndex is kept as RoomID.
    /// </summary>
    public ChannelRoomListData(ClientRoom room)
    {
        m_roomName = room.RoomName;
        m_roomID = room.RoomIndex;
        m_roomNumber = room.RoomNum;
    }

    public void Update(ClientRoom room)
    {
        m_roomName = room.RoomName;
        m_roomID = room.RoomIndex;
        m_roomNumber = room.RoomNum;
    }
}

public class ChannelRoomListDataManager : SingleInstance.SingleInstance<ChannelRoomListDataManager>
{
    List<ChannelRoomListData> m_list;
    public List<ChannelRoomListData> data
    {
        get { return m_list; }
    }

    public ChannelRoomListDataManager()
    {
        m_list = new List<ChannelRoomListData>();
    }

    public void OpenChannelRoom()
    {
        Client.Envir.CEnvir.Enqueue(new OpenRoomChannel());
    }

    public void Update(RoomList msg)
    {
        // This walks backwards so that RemoveAt does not shift indexes still to be visited. With 5
        // entries and 3 rooms in the packet, indexes 4 and 3 are removed.
        for (int i = m_list.Count - 1; i >= 0; i--)
        {
            if (i >= msg.clientRoomList.Count)
            {
                m_list.RemoveAt(i);
            }
        }
        // Rooms are matched by position, not by RoomID. With 2 entries and 4 rooms, entries 0 and
        // 1 are updated and rooms 2 and 3 are appended. Updated entries keep the same objects, so
        // rows already holding them see the new values.
        for (int i = 0; i < msg.clientRoomList.Count; i++)
        {
            if (i < m_list.Count)
            {
                m_list[i].Update(msg.clientRoomList[i]);
            }
            else
            {
                m_list.Add(new ChannelRoomListData(msg.clientRoomList[i]));
            }
        }

        // The chat room view is rebuilt when the packet sets OpenRoom to 1 or either chat box is
        // visible. Otherwise only the data is refreshed.
        if (msg.OpenRoom == 1 || GameScene.Game.ChatContentBox.Visible || GameScene.Game.ChatTextBox.Visible)
        {
            if (GameScene.Game.ChatContentBox != null)
            {
                GameScene.Game.ChatContentBox.Room.InitChannelRoom();
            }
        }
    }
    
}
