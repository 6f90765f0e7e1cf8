/*
 * Builds and refreshes the online-time reward panel, where each reward tier is a row that has a
 * claim button and a strip of item icons. OnlineRewardsManager.Init must run first, because it
 * turns the server's tier list into OnlineRewardsData entries. OnlineRewards.Awake then reads
 * those entries and gives one to each OnlineRewardsNode, which in turn fills its OnlineRewardsItem
 * slots. Later updates arrive through ChangeNodes, which refreshes every row and resets the
 * countdown target, and through Change(index), which marks a single claimed tier. Clicking an item
 * icon puts that item into GameScene.Game.MouseItem, and any new touch clears it again.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 在线奖励容器
/// </summary>
public class OnlineRewards : MonoBehaviour, IPointerMoveHandler
{
    public List<OnlineRewardsNode> onlinenodes = new List<OnlineRewardsNode>();
    public RectTransform OnlineContent;    //初始化
    private void Awake()
    {
        OnlineInit();
        // Each row is 60 units tall, plus 20 units of padding, so four tiers give a content height
        // of 260.
        OnlineContent.sizeDelta = new Vector2(OnlineContent.sizeDelta.x, onlinenodes.Count * 60 + 20);
    }
    public void OnPointerMove(PointerEventData eventData)
    {
    }
    /// <summary>
    /// 在线奖励初始化
    /// </summary>
    public void OnlineInit()
    {
        // The node list is sized to the manager's data before indexing, so the loop below expects
        // at least one node for each data entry.
        Helpers.Constitute(ref onlinenodes, OnlineRewardsManager.instance.OnlineRewardsData.Count);
        for (int i = 0; i < OnlineRewardsManager.instance.OnlineRewardsData.Count; i++)
        {
            onlinenodes[i].SetData(OnlineRewardsManager.instance.OnlineRewardsData[i]);
        }
    }
    /// <summary>
    /// 修改时间并刷新
    /// </summary>
    /// <param name="infos"></param>
    public void ChangeNodes(List<ClientOnlineRewardsInfo> infos)
    {
        // The infos are matched to rows by position, so infos must not hold more entries than
        // onlinenodes.
        for (int i = 0; i < infos.Count; i++)
        {
            onlinenodes[i].Change(infos[i]);
        }
        // The countdown target is the first tier's counttime in minutes, converted to seconds,
        // minus the Seconds already counted. With tier minutes 10/30/60, the first counttime is
        // 50, giving 3000 s; with Seconds = 1200, GameTime becomes now plus 1800 s.
        OnlineRewardsManager.instance.GameTime = CEnvir.Now.AddSeconds((GameScene.Game.OnlineRewardsBox.OnlineRewards.onlinenodes[0].OnlineRewardsData.counttime * 60) - OnlineRewardsManager.instance.Seconds);
    }
    /// <summary>
    /// 单次在线奖励领取后的刷新
    /// </summary>
    /// <param name="index">领取的是第几个</param>
    public void Change(int index)
    {
        // Rows are found by their index field, which holds the tier Id, not by list position. An
        // unknown index makes the method do nothing.
        OnlineRewardsNode node = onlinenodes.Where(a => a.index == index).FirstOrDefault();
        if (node == null) return;
        // A status of 1 means claimed, so ChangeState disables the button and shows the claimed
        // label.
        node.status = 1;
        node.ChangeState();
    }
    private void Update()
    {
        // Only the start of the first touch is checked. It drops any item that an icon click put
        // into MouseItem.
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                if (GameScene.Game.MouseItem != null)
                    GameScene.Game.MouseItem = null;
            }
        }
    }
}
/// <summary>
/// 在线奖励数据
/// </summary>
public class OnlineRewardsData
{
    /// <summary>
    /// 标识
    /// </summary>
    private int m_Id;
    public int Id { get { return m_Id; } }
    /// <summary>
    /// 领取阶段在线时长
    /// </summary>
    private double m_minute;
    public double minute { get { return m_minute; } }

    private string m_ItemsId;
    public string ItemsId { get { return m_ItemsId; } }

    private int m_Type;
    public int Type { get { return m_Type; } }

    private double m_counttime;
    public double counttime { get { return m_counttime; } }
    /// <summary>
    /// lasttime is the minute value of the final tier, so counttime is the number of minutes from
    /// this tier to the last one. With tiers 10/30/60, counttime is 50, 30 and 0.
    /// </summary>
    public OnlineRewardsData(OnlineRewardsInfo info, double lasttime)
    {
        m_Id = info.Id;
        m_minute = info.minute;
        m_ItemsId = info.ItemsId;
        m_Type = info.Type;
        m_counttime = lasttime - m_minute;
    }
}
/// <summary>
/// 在线奖励物品
/// </summary>
public class OnlineRewardsItem : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public UnityEngine.UI.Text num;
    public UnityEngine.UI.RawImage ItemRawImage;
    public UnityEngine.UI.Button mybutton;
    private ClientUserItem useItem;
    private void Awake()
    {
        // A click only takes effect after SetData has built an item that has info; until then it
        // does nothing.
        mybutton.onClick.AddListener(() =>
        {
            if (useItem?.Info != null)
            {
                GameScene.Game.MouseItem = useItem;
            }
        });
    }

    /// <summary>
    /// 物品悬浮显示
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {

    }
    /// <summary>
    /// 取消悬浮显示
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {

    }
    /// <summary>
    /// 设置物品数据
    /// </summary>
    /// <param name="texture">图像</param>
    /// <param name="itemindex">物品id</param>
    /// <param name="count">数量</param>
    public void SetData(Texture2D texture, int itemindex, int count)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        // The icon is resized to the native size of the texture, so the layout must allow for
        // icons of different sizes.
        ItemRawImage.SetNativeSize();
        num.text = count.ToString();
        ItemInfo info = Globals.GetItemInfo(itemindex);
        useItem = new ClientUserItem(info, count);
        // If the constructor leaves Info empty, Info is set to the looked-up definition so that
        // the click handler can hand the item out.
        if (useItem?.Info == null)
            useItem.Info = info;
    }
}
/// <summary>
/// 在线奖励数据管理
/// </summary>
public class OnlineRewardsManager : SingleInstance.SingleInstance<OnlineRewardsManager>
{
    private List<OnlineRewardsData> m_OnlineRewardsData;
    public List<OnlineRewardsData> OnlineRewardsData { get { return m_OnlineRewardsData; } }


    /// <summary>
    /// Seconds and GameTime are written from outside. ChangeNodes combines them to set the next
    /// countdown target.
    /// </summary>
    private long m_Seconds;
    public long Seconds { get { return m_Seconds; } set { m_Seconds = value; } }

    private System.DateTime m_GameTime;
    public System.DateTime GameTime { get { return m_GameTime; } set { m_GameTime = value; } }

    public OnlineRewardsManager()
    {
        m_OnlineRewardsData = new List<OnlineRewardsData>();
    }
    /// <summary>
    /// 登录的时候初始化这个列表字典
    /// </summary>
    /// <param name="infos"></param>
    public void Init(List<OnlineRewardsInfo> infos)
    {
        m_OnlineRewardsData.Clear();
        for (int i = 0; i < infos.Count; i++)
        {
            // LastOrDefault is only evaluated inside the loop, so an empty infos list leaves the
            // data list empty without reading a missing last element.
            m_OnlineRewardsData.Add(new OnlineRewardsData(infos[i], infos.LastOrDefault().minute));
        }
    }
}
/// <summary>
/// 在线奖励单个节点
/// </summary>
public class OnlineRewardsNode : MonoBehaviour
{
    /// <summary>
    /// 领取这个节点在线奖励，应该在线多少分钟
    /// </summary>
    public UnityEngine.UI.Text OnlineTimeText;
    /// <summary>
    /// 该按钮领取
    /// </summary>
    public UnityEngine.UI.Button ReceiveBtn;
    /// <summary>
    /// 领取按钮开启/关闭过程显示剩余时间/已领取
    /// </summary>
    public UnityEngine.UI.Text OnlineTimeEndText;
    private Client.Envir.MirLibrary library;
    /// <summary>
    /// 在线奖励道具
    /// </summary>
    public List<OnlineRewardsItem> OnlineRewardsItems = new List<OnlineRewardsItem>();
    /// <summary>
    /// Both index and status are overwritten by SetData and again by Change. ReceiveBtnClick sends
    /// index to the server.
    /// </summary>
    public int index;   //这是服务器发来的奖励心跳包的第几个节点
    public int status;  //这个节点在线时长奖励领取的状态1：已领取 2：未领取
    public OnlineRewardsData OnlineRewardsData;
    private void Awake()
    {
        // The button starts disabled, and only a status of 2 in ChangeState turns it on.
        ReceiveBtn.enabled = false;
        ReceiveBtn.onClick.AddListener(ReceiveBtnClick);
    }
    /// <summary>
    /// 在线奖励单个节点数据初始化
    /// </summary>
    public void SetData(OnlineRewardsData data)
    {
        OnlineRewardsData = data;
        // The library is fetched here only, so SetData must run before Change, which uses it.
        CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out library); 
        OnlineTimeText.text = string.Format("在线\n{0}分钟", data.minute);
        index = data.Id;
        status = data.Type;
        ChangeState();
        // ItemsId is parsed as ";"-separated entries of "id,count". The slot list is sized to the
        // number of entries before the slots are filled by position.
        Helpers.Constitute(ref OnlineRewardsItems, Helpers.instance.GetItem(data.ItemsId,";",",").Count);
        int i = 0;
        foreach (var item in Helpers.instance.GetItem(data.ItemsId, ";", ","))
        {
            ItemInfo info = Globals.GetItemInfo(item.Key);
            int image = info.Image;
            if(info.Effect == Library.ItemEffect.Currency)
            {
                // Currency items use the fixed image 120 instead of their own icon.
                image = 120;
            }
            OnlineRewardsItems[i].SetData(library.CreateImage(image, ImageType.Image).Image,item.Key, item.Value);
            i++;
        }
    }
    /// <summary>
    /// 每一个心跳进行该节点的时间跳动
    /// </summary>
    /// <param name="info"></param>
    public void Change(ClientOnlineRewardsInfo info)
    {
        // Change does not resize OnlineRewardsItems. It reuses the slots that SetData created, so
        // the tier must not list more items than that.
        status = info.Type;
        ChangeState();
        OnlineTimeText.text = string.Format("在线\n{0}分钟", info.minute);
        index = info.Id;
        status = info.Type;
        //创建奖励物品
        int i = 0;
        foreach (var item in Helpers.instance.GetItem(info.ItemsId, ";", ","))
        {
            ItemInfo m_info = Globals.GetItemInfo(item.Key);
            int image = m_info.Image;
            if (m_info.Effect == Library.ItemEffect.Currency)
            {
                image = 120;
            }
            OnlineRewardsItems[i].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            i ++;
        }
    }
    /// <summary>
    /// 领取按钮按下
    /// </summary>
    private void ReceiveBtnClick()
    {
        // Only the request is queued here. The row keeps its state until a later Change call marks
        // it claimed.
        CEnvir.Enqueue(new Library.Network.ClientPackets.GetOnlineReward { onlineId = index });
    }
    /// <summary>
    /// 单个在线奖励节点状态改变
    /// </summary>
    public void ChangeState()
    {
        // A status other than 1 or 2 leaves the button and its label as they were.
        if (status == 2)
        {
            ReceiveBtn.enabled = true;
            OnlineTimeEndText.text = "领取";
        }
        else if(status == 1)
        {
            ReceiveBtn.enabled = false;
            OnlineTimeEndText.text = "已领取";
        }
    }
}
