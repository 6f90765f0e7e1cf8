/*
 * Shows the monthly sign-in panel and fills its reward cells from the DailyAttendanceManager
 * singleton. The manager's Init takes the server's sign-in entries and splits them into daily
 * rewards and streak rewards. It stores the day counts and the signed flag, then calls
 * DailyAttendanceInit on the panel reached through GameScene.Game.DailyAttendanceBox.
 * DailyAttendanceInit reads both lists back from the singleton and calls SetData on one
 * DailyAttendanceItem per entry. The sign-in button only queues a GetSignIn packet and changes no
 * local state, so the panel changes only when Init runs again.
 */
using System.Collections.Generic;
using Client;
using Client.Envir;
using Client.Models;
using Library;
using UnityEngine;
using UnityEngine.UI;
using Client.Controls;
using Client.Scenes;
using Library.Network.ClientPackets;
using Library.SystemModels;
using Library.Network.ServerPackets;
using SingleInstance;
using DG.Tweening;
using UnityEngine.EventSystems;

public class DailyAttendance : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerMoveHandler
{
    public Text DailyDay;
    public Button SingIn;
    public List<DailyAttendanceItem> DailyAttendanceData = new List<DailyAttendanceItem>();
    public List<DailyAttendanceItem> DailyAttendanceList = new List<DailyAttendanceItem>();
    public RectTransform DailyAttendanceContent;

    private MirLibrary library;
    private void Awake()
    {
        SingIn.onClick.AddListener(() =>
        {
            CEnvir.Enqueue(new GetSignIn());
        });
        // TryGetValue leaves library null when UI3 is not loaded, and DailyAttendanceInit calls
        // CreateImage on it for every entry.
        CEnvir.LibraryList.TryGetValue(LibraryFile.UI3, out library);
    }

    public void OnPointerMove(PointerEventData eventData)
    {

    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // A right-button press sets MapControl.MapButtons to Right, and a release of any button
        // sets it back to Middle.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (GameScene.Game != null)
            {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    public void DailyAttendanceInit()
    {
        // For example, DailyDay 5 and DailyDayCount 30 give "本月签到 5/30 天", with "5/30" in green.
        DailyDay.text = string.Format("本月签到 <color=green>{0}/{1}</color> 天",
            DailyAttendanceManager.instance.DailyDay, DailyAttendanceManager.instance.DailyDayCount);
        // Setting enabled to false on the Button component stops it taking clicks for the rest of
        // the day, and its label changes to match.
        if (DailyAttendanceManager.instance.IsSign)
        {
            SingIn.enabled = false;
            SingIn.GetComponentInChildren<Text>().text = "已签到";
        }
        else
        {
            SingIn.enabled = true;
            SingIn.GetComponentInChildren<Text>().text = "签到";
        }
        // Helpers.Constitute gets each widget list together with the manager's entry count before
        // the loops index those widgets from 0 up to that count.
        Helpers.Constitute(ref DailyAttendanceData, DailyAttendanceManager.instance.DailyAttendanceData.Count);
        Helpers.Constitute(ref DailyAttendanceList, DailyAttendanceManager.instance.DailyAttendanceList.Count);
        for (int i = 0; i < DailyAttendanceManager.instance.DailyAttendanceData.Count; i++)
        {
            // ItemId is split on commas, and only the first two fields are read, as item index and
            // count. For example, "1001,5" gives item 1001 and count 5. int.Parse throws on a
            // field that is not a number, and a missing second field throws an index error.
            var ItemData = DailyAttendanceManager.instance.DailyAttendanceData[i].ItemId.Split(",");
            var Day = DailyAttendanceManager.instance.DailyAttendanceData[i].Day;
            var VIP = DailyAttendanceManager.instance.DailyAttendanceData[i].VIP;
            var Multiple = DailyAttendanceManager.instance.DailyAttendanceData[i].Multiple;
            var AccumulativeDay = DailyAttendanceManager.instance.DailyAttendanceData[i].AccumulativeDay;
            // The looked-up ItemInfo is used without a null check, so an unknown item index fails
            // here.
            ItemInfo info = Globals.GetItemInfo(int.Parse(ItemData[0]));
            int image = info.Image;
            // Gold items use image 124 from the UI3 library instead of the item's own image.
            if (info.Effect == ItemEffect.Gold)
            {
                image = 124;
            }
            // The inverted IsSign is passed as IsLian, so a signed entry shows the SignEd mark.
            DailyAttendanceData[i].SetData(
                library.CreateImage(image, ImageType.Image).Image,
                info.Index,
                int.Parse(ItemData[1]),
                Day,
                VIP,
                DailyAttendanceManager.instance.DailyAttendanceData[i].IsSign ? false : true,
                Multiple, AccumulativeDay);
        }

        // For streak entries, SignType goes into SetData's Multiple parameter, and the cell shows
        // SignEd only when SignType is 2.
        for (int i = 0; i < DailyAttendanceManager.instance.DailyAttendanceList.Count; i++)
        {
            var itemdata = DailyAttendanceManager.instance.DailyAttendanceList[i].ItemId.Split(",");
            var Day = DailyAttendanceManager.instance.DailyAttendanceList[i].Day;
            var VIP = DailyAttendanceManager.instance.DailyAttendanceList[i].VIP;
            var AccumulativeDay = DailyAttendanceManager.instance.DailyAttendanceList[i].AccumulativeDay;
            var SignType = DailyAttendanceManager.instance.DailyAttendanceList[i].SignType;
            ItemInfo info = Globals.GetItemInfo(int.Parse(itemdata[0]));
            int image = info.Image;
            if (info.Effect == ItemEffect.Gold)
            {
                image = 124;
            }
            DailyAttendanceList[i].SetData(
                library.CreateImage(image, ImageType.Image).Image,
                info.Index,
                int.Parse(itemdata[1]),
                Day,
                VIP,
                DailyAttendanceManager.instance.DailyAttendanceList[i].IsSign ? false : true,
                SignType,
                AccumulativeDay);
        }
    }

    private void Update()
    {
        // A touch that begins anywhere clears the item held by the mouse, which cancels the
        // selection made by clicking a reward cell.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began && GameScene.Game.MouseItem != null)
            {
                GameScene.Game.MouseItem = null;
            }
        }
    }
}


/// <summary>
/// Holds a read-only copy of one ClientDailySignin entry, taken in the constructor, so later
/// changes to the packet object do not show here.
/// </summary>
public class DailyAttendanceData
{
    private int _Id;
    public int Id
    {
        get
        {
            return this._Id;
        }
    }


    private int _Type;
    public int Type
    {
        get
        {
            return this._Type;
        }
    }

    private int _Day;
    public int Day
    {
        get
        {
            return this._Day;
        }
    }

    private string _ItemId;
    public string ItemId
    {
        get
        {
            return this._ItemId;
        }
    }

    private int _AccumulativeDay;
    public int AccumulativeDay
    {
        get
        {
            return this._AccumulativeDay;
        }
    }

    private int _VIP;
    public int VIP
    {
        get
        {
            return this._VIP;
        }
    }

    private int _Multiple;
    public int Multiple
    {
        get
        {
            return this._Multiple;
        }
    }

    private bool _IsSign;
    public bool IsSign
    {
        get
        {
            return this._IsSign;
        }
    }

    private int _SignType;
    public int SignType
    {
        get
        {
            return this._SignType;
        }
    }

    public DailyAttendanceData(ClientDailySignin info)
    {
        this._Id = info.Id;
        this._Type = info.Type;
        this._Day = info.Day;
        this._ItemId = info.ItemId;
        this._AccumulativeDay = info.AccumulativeDay;
        this._VIP = info.VIP;
        this._Multiple = info.Multiple;
        this._IsSign = info.IsSign;
        this._SignType = info.SignType;
    }
}

/// <summary>
/// The lists and counts here are replaced only through Init, and both lists start empty with both
/// counts at zero.
/// </summary>
public class DailyAttendanceManager : SingleInstance<DailyAttendanceManager>
{

    private List<DailyAttendanceData> _DailyAttendanceData;
    public List<DailyAttendanceData> DailyAttendanceData
    {
        get
        {
            return this._DailyAttendanceData;
        }
    }

    private List<DailyAttendanceData> _DailyAttendanceList;
    public List<DailyAttendanceData> DailyAttendanceList
    {
        get
        {
            return this._DailyAttendanceList;
        }
    }

    private int _DailyDay;
    public int DailyDay
    {
        get
        {
            return this._DailyDay;
        }
    }

    private int _DailyDayCount;
    public int DailyDayCount
    {
        get
        {
            return this._DailyDayCount;
        }
    }

    private bool _IsSign;
    public bool IsSign
    {
        get
        {
            return this._IsSign;
        }
    }

    public DailyAttendanceManager()
    {
        _DailyDay = 0;
        _DailyDayCount = 0;
        _DailyAttendanceData = new List<DailyAttendanceData>();
        _DailyAttendanceList = new List<DailyAttendanceData>();
    }

    /// <summary>
    /// Init calls straight into GameScene.Game.DailyAttendanceBox, so the game scene and that box
    /// must already exist when it runs.
    /// </summary>
    public void Init(List<ClientDailySignin> info, int DailyDay, int DailyDayCount, bool IsSign)
    {
        this._DailyDay = DailyDay;
        this._DailyDayCount = DailyDayCount;
        this._IsSign = IsSign;

        // Both lists are cleared first, so each Init replaces the previous data instead of adding
        // to it.
        _DailyAttendanceData.Clear();
        _DailyAttendanceList.Clear();
        for (int i = 0; i < info.Count; i++)
        {
            // For example, an entry with AccumulativeDay 0 goes to the daily list, while one with
            // AccumulativeDay 7 goes to the streak list.
            if (info[i].AccumulativeDay == 0)
            {
                _DailyAttendanceData.Add(new DailyAttendanceData(info[i]));
            }
            else
            {
                _DailyAttendanceList.Add(new DailyAttendanceData(info[i]));
            }
        }
        GameScene.Game.DailyAttendanceBox.DailyAttendance.DailyAttendanceInit();
    }
}
