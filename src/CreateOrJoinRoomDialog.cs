/*
 * A small window with a room-name box and a password box that either creates a room or joins one
 * by index, depending on roomState, which the caller sets before showing it. Awake builds the
 * labels, text boxes and two buttons. The Yes handler reads both input fields, queues a CreateRoom
 * or JoinRoom packet through CEnvir.Enqueue and hides the window, while Cancel only hides it.
 * Every visibility change empties both input fields, so old text does not carry over to the next
 * opening. Dispose releases each child control and nulls its field.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Network.ClientPackets;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Font = Client.Controls.Font;

public class CreateOrJoinRoomDialog : DXWindow
{


    #region Properties

    public override WindowType Type
    {
        get
        {
            return WindowType.None;
        }
    }

    public override bool CustomSize
    {
        get
        {
            return false;
        }
    }

    public override bool AutomaticVisiblity { get { return false; } }
    /// <summary>
    /// Wraps the private age field. The Yes handler acts only on 1 (create) and 2 (join); any other
    /// value sends nothing but still hides the window.
    /// </summary>
    public int roomState
    {
        get { return age; }
        set
        {
            age = value;
        }
    }
    #endregion
    #region Child Controls

    public DXButton YesButton;
    public DXButton CancelButton;
    public DXLabel RoomNameLable;
    public DXLabel RoomPwdLable;
    #endregion
    public DXTextBox RoomNameText;
    public DXTextBox RoomPwdText;

    /// <summary>
    /// Clears both inputs on show and on hide alike. The null checks skip a box whose field is
    /// null, as it is after Dispose.
    /// </summary>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        if(RoomNameText != null)
        {
            RoomNameText.TextBox.GetComponent<UnityEngine.UI.InputField>().text = "";
        }
        if(RoomPwdText != null)
        {
            RoomPwdText.TextBox.GetComponent<UnityEngine.UI.InputField>().text = "";
        }
    }
    #region Methods

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "RoomDialog";
        Size = new Vector2Int(300, 200);
        TitleLabel.Text = "房间";
        //房间名
        RoomNameLable = DXManager.InitObject<DXLabel>();
        RoomNameLable.Parent = this;
        RoomNameLable.Text = "房间名：";
        RoomNameLable.Font = new Font(CEnvir.font, CEnvir.FontSize(14));
        RoomNameLable.Location = new Vector2Int(30, 55);
        //密码
        RoomPwdLable = DXManager.InitObject<DXLabel>();
        RoomPwdLable.Parent = this;
        RoomPwdLable.Text = "房间密码：";
        RoomPwdLable.Font = new Font(CEnvir.font, CEnvir.FontSize(14));
        // Placed relative to the name label: (30 - 20, 55 + 45) gives (10, 100), 45 px below it.
        RoomPwdLable.Location = new Vector2Int(RoomNameLable.Location.x-20, RoomNameLable.Location.y+45);
        //房间名文本
        RoomNameText = DXManager.InitObject<DXTextBox>();
        RoomNameText.Parent = this;
        // Sits 4 px below its label's y of 55, and the password box below repeats this at 59 + 45.
        RoomNameText.Location = new Vector2Int(105, 59);
        RoomNameText.Size = new Vector2Int(180, 16);
        RoomNameText.Font = new Font(CEnvir.font, CEnvir.FontSize(8));
        //密码文本
        RoomPwdText = DXManager.InitObject<DXTextBox>();
        RoomPwdText.Parent = this;
        RoomPwdText.Location = new Vector2Int(105, 59+45);
        RoomPwdText.Size = new Vector2Int(180, 16);
        // Only the password box is masked. The name box stays plain because in join mode it
        // carries the room number.
        RoomPwdText.Password = true;
        RoomPwdText.Font = new Font(CEnvir.font, CEnvir.FontSize(8));
        //确定按钮
        YesButton = DXManager.InitObject<DXButton>();
        YesButton.Parent = this;
        YesButton.LibraryFile = LibraryFile.ProgUse;
        YesButton.Index = 8125;
        YesButton.Label.Text = "确定";
        YesButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12));
        YesButton.Visible = true;
        YesButton.Location = new Vector2Int(38+0, 150 - 0);
        // Both fields must be non-empty before anything is sent. If either is empty the handler
        // returns early and the window stays open with its text.
        YesButton.MouseClick += (o, e) =>
        {
            //不输入名称或者密码
            if(string.IsNullOrEmpty(RoomNameText.TextBox.GetComponent<UnityEngine.UI.InputField>().text) || string.IsNullOrEmpty(RoomPwdText.TextBox.GetComponent<UnityEngine.UI.InputField>().text))
            {
                return;
            }
            //创建房间
            if (roomState == 1)
            {
                // Create mode sends the typed name and password exactly as entered.
                CEnvir.Enqueue(new CreateRoom() { RoomName=RoomNameText.TextBox.GetComponent<UnityEngine.UI.InputField>().text,RoomPassWord=RoomPwdText.TextBox.GetComponent<UnityEngine.UI.InputField>().text });
            }
            //加入房间
            else if (roomState == 2)
            {
                int roomIndex;
                // In join mode the name box must hold an integer room index: "12" becomes
                // RoomIndex 12, while "abc" fails the parse and the handler returns with the
                // window still open.
                if (!int.TryParse(RoomNameText.TextBox.GetComponent<UnityEngine.UI.InputField>().text, out roomIndex))
                    return;
                CEnvir.Enqueue(new JoinRoom() { RoomIndex = roomIndex, RoomPassWord = RoomPwdText.TextBox.GetComponent<UnityEngine.UI.InputField>().text });
            }
            // Reached after a create, after a join, or with an unknown roomState. The visibility
            // change then clears both inputs through OnVisibleChanged.
            Visible = false;
        };
        //取消按钮
        CancelButton = DXManager.InitObject<DXButton>();
        CancelButton.Parent = this;
        CancelButton.LibraryFile = LibraryFile.ProgUse;
        CancelButton.Index = 8125;
        CancelButton.Label.Text = "取消";
        CancelButton.Label.Font = new Font(CEnvir.font, CEnvir.FontSize(12));
        CancelButton.Visible = true;
        // Uses the same image as YesButton, placed 152 px to its right on the same row (x 190
        // against 38).
        CancelButton.Location = new Vector2Int(38 + 152, 150 - 0);
        CancelButton.MouseClick += (o, e) =>
        {
            Visible = false;
        };
    }


    /// <summary>
    /// Base disposal runs first. Then each child is disposed only if it is not already disposed,
    /// and every field is nulled, which also makes OnVisibleChanged skip its clearing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            if (RoomNameLable != null)
            {
                if (!RoomNameLable.IsDisposed)
                    RoomNameLable.Dispose();
                RoomNameLable = null;
            }
            if (RoomPwdLable != null)
            {
                if (!RoomPwdLable.IsDisposed)
                    RoomPwdLable.Dispose();
                RoomPwdLable = null;
            }
            if (YesButton != null)
            {
                if (!YesButton.IsDisposed)
                    YesButton.Dispose();
                YesButton = null;
            }
            if (CancelButton != null)
            {
                if (!CancelButton.IsDisposed)
                    CancelButton.Dispose();
                CancelButton = null;
            }
            if(RoomNameText != null)
            {
                if (!RoomNameText.IsDisposed)
                    RoomNameText.Dispose();
                RoomNameText = null;
            }
            if (RoomPwdText != null)
            {
                if (!RoomPwdText.IsDisposed)
                    RoomPwdText.Dispose();
                RoomPwdText = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// 表示当前对话框状态
    /// 1 代表创建房间状态
    /// 2 代表加入房间状态
    /// </summary>
    private int age;
}
