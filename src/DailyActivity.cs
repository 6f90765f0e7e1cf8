/*
 * Drives the daily-activity panel. Init, called from Awake, loads activity group 1 from
 * ActivityDataManager and builds one tab per entry. CreateDailyActivity shows a chosen activity's
 * schedule, text, entry level, rewards and open state. Update counts down to the stored EndTime
 * every frame and clears any held MouseItem when a touch begins. Tab clicks call back into
 * SetActivityBtnImage, CreateDailyActivity and ChangeTip. The enter button sends an EnterActivity
 * packet carrying the ID of the activity last shown.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Client;
using Client.Envir;
using static Client.Scenes.GameScene;
using Library;
using Library.SystemModels;

public class DailyActivity : MonoBehaviour,IPointerMoveHandler,IPointerDownHandler, IPointerUpHandler
{
    public RectTransform LeftContent;
    public Text NoOpen;
    public Text WaitOpenTime;
    public Text CountDown;
    public Text CountDownTime;
    public Text ActivityTime;
    public Text ActivityExplanation;
    public Text Rules;
    public Text FailItem;
    public Text AccessLevel;
    public Button InToBtn;
    public Image Tips;
    [HideInInspector]
    public Sprite liangSprite;
    [HideInInspector]
    public Sprite anSptite;

    /// <summary>
    /// The ArrowQ image library, looked up in Init and used to create the reward icons.
    /// </summary>
    private MirLibrary library;
    /// <summary>
    /// m_days, m_times and m_rewards hold tokens parsed from the activity currently shown. They are
    /// rebuilt on each CreateDailyActivity call.
    /// </summary>
    private List<string> m_days = new List<string>();
    private List<string> m_times = new List<string>();
    private List<string> m_rewards = new List<string>();
    
    public List<ActivityData> activityDatas = new List<ActivityData>();
    public List<ActivtiyButtonItem> activtiyButtonItems = new List<ActivtiyButtonItem>();
    public List<ActivityRewardItem> activityRewardItems = new List<ActivityRewardItem>();
    /// <summary>
    /// ID of the activity last shown; the enter button sends this value.
    /// </summary>
    private int m_activityID;
    private void Awake()
    {
        liangSprite = Resources.Load<Sprite>("UI/background/ui_quliang");
        anSptite = Resources.Load<Sprite>("UI/background/ui_quan");
        Tips.gameObject.SetActive(false);
        // Clicking the Tips image toggles the shared TipsBox.
        EventTriggerListener.Add(Tips.transform).onPointerClick += (PointerEventData o) => {
            Game.TipsBox.IsShow = !Game.TipsBox.IsShow;
        };
        // Running Init here fills activityDatas and the tabs before OnEnable reads index 0.
        Init();
    }

    public void OnPointerMove(PointerEventData eventData)
    {
        
    }

    /// <summary>
    /// Same handling as AutoAttack: a right-button press over the panel is recorded on MapControl,
    /// and a release sets it back to Middle.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right && Game != null)
            Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Game != null)
            Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
    }
    
    /// <summary>
    /// Each time the panel is shown, it returns to the first activity and highlights only the first
    /// tab. This needs at least one entry in both lists.
    /// </summary>
    private void OnEnable()
    {
        CreateDailyActivity( activityDatas[0]);
        SetActivityBtnImage();
        activtiyButtonItems[0].myImage.sprite = liangSprite;
    }

    /// <summary>
    /// Gives every tab the dimmed sprite; callers then give the chosen tab liangSprite.
    /// </summary>
    public void SetActivityBtnImage()
    {
        for (int i = 0; i < activtiyButtonItems.Count; i++)
        {
            activtiyButtonItems[i].myImage.sprite = anSptite;
        }
    }

    public void ChangeTip()
    {
        // Shows the top-bar daily-activity tip if any of tabs 0 to 4 has its tip marker active,
        // and hides it when none do. Exactly these five tabs are read.
        if (Game.DailyActivityBox.dailyActivity.activtiyButtonItems[0].btnTips.gameObject.activeSelf
            || Game.DailyActivityBox.dailyActivity.activtiyButtonItems[1].btnTips.gameObject.activeSelf
            || Game.DailyActivityBox.dailyActivity.activtiyButtonItems[2].btnTips.gameObject.activeSelf
            || Game.DailyActivityBox.dailyActivity.activtiyButtonItems[3].btnTips.gameObject.activeSelf
            || Game.DailyActivityBox.dailyActivity.activtiyButtonItems[4].btnTips.gameObject.activeSelf)
        {
            Game.TopButtonArrayBox.DailyActivityTips.Visible = true;
        }
        else if (!Game.DailyActivityBox.dailyActivity.activtiyButtonItems[0].btnTips.gameObject.activeSelf
                 && !Game.DailyActivityBox.dailyActivity.activtiyButtonItems[1].btnTips.gameObject.activeSelf
                 && !Game.DailyActivityBox.dailyActivity.activtiyButtonItems[2].btnTips.gameObject.activeSelf
                 && !Game.DailyActivityBox.dailyActivity.activtiyButtonItems[3].btnTips.gameObject.activeSelf
                 && !Game.DailyActivityBox.dailyActivity.activtiyButtonItems[4].btnTips.gameObject.activeSelf)
        {
            Game.TopButtonArrayBox.DailyActivityTips.Visible = false;
        }
    }

    public void Init()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.ArrowQ, out library);
   
        // Key 1 selects the activity group this panel lists.
        if (SingleInstance.SingleInstance<ActivityDataManager>.instance.activityData.TryGetValue(1,out activityDatas))
        {
            int a = activityDatas.Count;
            // Each tab takes 36, with 10 between tabs and 20 of padding. For example, five tabs
            // give 180 + 40 + 20 = 240.
            LeftContent.sizeDelta = new Vector2(LeftContent.sizeDelta.x, 36 * a + 10 * (a - 1) + 20);
            Helpers.Constitute(ref activtiyButtonItems, activityDatas.Count, false);
            for (int i = 0; i < activityDatas.Count; i++)
            {
                activtiyButtonItems[i].SetData(activityDatas[i]);
            }

            if (a > 0)
            {
                CreateDailyActivity(activityDatas[0]);
            }
        }

        // The lambda reads m_activityID at click time, so it enters whichever activity is shown at
        // that moment.
        InToBtn.onClick.AddListener( () =>
        {
            CEnvir.Enqueue(new Library.Network.ClientPackets.EnterActivity(){activeID = m_activityID});
        });  
    }

    public void CreateDailyActivity(ActivityData data)
    {
        
        m_days.Clear();
        m_times.Clear();
        m_rewards.Clear();
        // The ID is stored and the countdown is stopped before any fields are redrawn. Otherwise
        // Update could keep running the previous activity's timer.
        m_activityID = data.ID;
        isTimeCountDown = false;
        if (data.Days != "")
        {
            // Days is a semicolon-separated list; "1;3;5" gives three entries.
            m_days = new List<string>(data.Days.Split(';'));
        }
        
        if (data.Times != "")
        {
            // Groups split on ';' and then on ',' are flattened into one list. For example,
            // "10,00,12,00" gives four tokens, read in order as hour, minute, hour, minute.
            string[] temp = data.Times.Split(';');
            foreach (var t in temp)
            {
                string[] temp2 = t.Split(',');
                foreach (var t1 in temp2)
                {
                    m_times.Add(t1);
                }
            }
        }

        if (data.Rewards != "")
        {
            m_rewards = new List<string>(data.Rewards.Split(';'));
        }

        string s = "";
        // One to six days produce the weekly prefix followed by the days joined with commas and a
        // trailing space; "1;3;5" gives prefix + "1,3,5 ". Zero days, or seven or more, use the
        // daily prefix instead.
        if (m_days.Count > 0 && m_days.Count < 7)
        {
            s = "每周";
            for (int j = 0; j < m_days.Count; j++)
            {
                s += string.Format("{0},", m_days[j]);
            }
            s = s.TrimEnd(',');
            s = s.Insert(s.Length," ");
        }
        else
        {
            s = "每日";
        }

        // Eight or more tokens print two green ranges built from the first eight. Exactly four
        // tokens print one range. Any other count shows no time at all.
        if (m_times.Count >= 8)
        {
           s = s + string.Format("<color=#09e127>{0}:{1}-{2}:{3} ：{4}:{5}-{6}:{7}</color>",m_times[0],m_times[1],m_times[2],m_times[3],m_times[4],m_times[5],m_times[6],m_times[7]);
        }
        else if(m_times.Count == 4)
        {
            s = s + string.Format("<color=#09e127>{0}:{1}-{2}:{3}</color>",m_times[0],m_times[1],m_times[2],m_times[3]);
        }
        ActivityTime.text = s;
        ActivityExplanation.text = data.Explanation;
        Rules.text = data.Rules;

        // Activity ID 5 hides both the entry level and the enter button. Every other activity
        // shows them, with data.Level as the level.
        if (data.ID == 5)
        {
            AccessLevel.gameObject.SetActive(false);
            InToBtn.gameObject.SetActive(false);
        }
        else
        {
            InToBtn.gameObject.SetActive(true);
            AccessLevel.gameObject.SetActive(true);
            AccessLevel.text = data.Level.ToString();
        }
        
        
        if (m_rewards.Count > 0)
        {
            FailItem.gameObject.SetActive(true);
            Helpers.Constitute(ref activityRewardItems, m_rewards.Count, false);
            int Image = 0;
            for (int i = 0; i < m_rewards.Count; i++)
            {
                // Each reward token must parse as an int item index; int.Parse throws on anything
                // else.
                ItemInfo itemInfo = Library.Globals.GetItemInfo(int.Parse(m_rewards[i]));
                // Gold rewards use the fixed image 120 instead of the item's own image.
                if (itemInfo.Effect == ItemEffect.Gold)
                {
                    Image = 120;
                }
                else
                {
                    Image = itemInfo.Image;
                }
                activityRewardItems[i].Init(library.CreateImage(Image,ImageType.Image).Image, int.Parse(m_rewards[i]));
            }
            // Hides slots left over from a previously shown activity that had more rewards.
            for (int i = m_rewards.Count; i < activityRewardItems.Count; i++)
            {
                activityRewardItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // When there are no rewards, only the FailItem label is hidden.
            FailItem.gameObject.SetActive(false);
        }

        IsOpen = data.IsOpen;
        if ( data.IsOpen)
        {
            NoOpen.gameObject.SetActive(false);
            CountDown.gameObject.SetActive(true);
            isTimeCountDown = true;
            // data.EndTime is in ticks, like CEnvir.Now.Ticks. Dividing by 10000 and then by 1000
            // turns it into whole seconds for Update.
            EndTime = data.EndTime/10000/1000;
        }
        else
        {
            // Closed activities show NoOpen centred. If EndTime is set, the countdown targets it
            // through WaitOpenTime, and NoOpen is shifted to x = -50.
            NoOpen.gameObject.SetActive(true);
            NoOpen.transform.localPosition = new Vector3(0, -19, 0);
            CountDown.gameObject.SetActive(false);
            WaitOpenTime.gameObject.SetActive(false);
            isTimeCountDown = false;
            if (data.EndTime != 0)
            {
                EndTime = data.EndTime/10000/1000;
                isTimeCountDown = true;
                WaitOpenTime.gameObject.SetActive(true);
                NoOpen.transform.localPosition = new Vector3(-50, -19, 0);
            }
        }
    }

    /// <summary>
    /// Countdown state set by CreateDailyActivity and read every frame by Update. EndTime is held
    /// in seconds.
    /// </summary>
    bool isTimeCountDown = false;
    long EndTime;
    bool IsOpen = false;
    private void Update()
    {
        if (isTimeCountDown)
        {
            // Uses the same tick-to-second conversion as EndTime, so the difference is in whole
            // seconds.
            long nowTime = CEnvir.Now.Ticks/10000/1000;
            long toEndTime = EndTime - nowTime;

            // Reaching zero, or passing the target, stops the countdown and shows the centred
            // NoOpen state. This applies to open activities and waiting ones alike.
            if (toEndTime == 0)
            {
                NoOpen.gameObject.SetActive(true);
                WaitOpenTime.gameObject.SetActive(false);
                NoOpen.transform.localPosition = new Vector3(0, -19, 0);
                CountDown.gameObject.SetActive(false);
                
                isTimeCountDown = false;
                return;
            }

            if (toEndTime < 0)
            {
                NoOpen.gameObject.SetActive(true);
               
                WaitOpenTime.gameObject.SetActive(false);
                NoOpen.transform.localPosition = new Vector3(0, -19, 0);
                CountDown.gameObject.SetActive(false);
                isTimeCountDown = false;
                return;
            }

            toEndTime = toEndTime > 0 ? toEndTime : 0;

            // Splits the seconds into hours, minutes and seconds with no zero padding; 3725 gives
            // 1:2:5.
            long h = toEndTime / 3600;
            toEndTime = toEndTime % 3600;
            long m = toEndTime / 60;
            long s = toEndTime % 60;

            // IsOpen decides which text receives the time.
            if (IsOpen)
            {
                CountDownTime.text = string.Format("{0}:{1}:{2}", h, m, s);
            }
            else
            {
                WaitOpenTime.text = string.Format("({0}:{1}:{2} 后开启)", h, m, s);
            }
        }

        //触摸屏删除物品
        if (Input.touchCount > 0)
        {
            // Only the first touch is checked. A touch that begins while an item is held clears
            // Game.MouseItem.
            Touch touch = Input.GetTouch(0);
            
            if (touch.phase == TouchPhase.Began && Game.MouseItem != null)
            {
                Game.MouseItem = null;
            }
        }
    }


}
