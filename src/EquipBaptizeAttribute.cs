/*
 * Drives one attribute row of an equipment refinement panel. SetData shows the stat text and
 * records which equipped item and which stat the row refers to, and the lock button toggles lockup
 * through LockUp. Locks are counted in the shared num field of UIEquipBaptize. A LockUp packet is
 * queued only while oldCount is at least 2 and num stays below it. Awake must run before LockUp
 * can fire, because Awake attaches the click listener.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using SingleInstance;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipBaptizeAttribute : MonoBehaviour
{
    public Text attribute;
    public Text value;
    public Button lockButton;
    public Image lockButtonimage;
    public Sprite locksprite, onlocksprit;
    public bool lockup;//锁定状态

    private int index;//当前UI的显示顺序
    private GridType GridType;//当前装备的背包类型
    private int Slot;//当前背包类型下的某件装备
    private string[] statindex;//装备属性项

    public EquipBaptizeAttribute()
    {
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp16(this);
        }
    }
    private static XLua.DelegateBridge _c__Hotfix0_ctor;

    /// <summary>
    /// Every method first checks its static XLua bridge. When one is set, the call goes to the
    /// bridge and the C# body below is skipped.
    /// </summary>
    void Awake()
    {if (__Hotfix0_Awake != null){__Hotfix0_Awake.__Gen_Delegate_Imp16(this);return;}
        locksprite = Resources.Load<Sprite>("UI/background/ui_suo");
        onlocksprit = Resources.Load<Sprite>("UI/background/ui_weisuo");
        lockButtonimage = lockButton.GetComponent<Image>();
        lockButton.onClick.AddListener(LockUp);
        lockup = false;
    }
    private static XLua.DelegateBridge __Hotfix0_Awake;

    /// <summary>
    /// 初始化属性数据
    /// </summary>
    /// <param name="_attribute">属性名字</param>
    /// <param name="_value">属性值</param>
    /// <param name="_index">当前UI下标 0为左边 1为右边</param>
    /// <param name="_gridType">装备所在背包的类型 这里为装备栏</param>
    /// <param name="_Slot">装备背包类型下的一件装备</param>
    /// <param name="_statindex">需要修改的属性值,理解是EquipBaptizeSet里的下标</param>
    public void SetData(string _attribute,string _value,int _index, GridType _gridType,int _Slot, string _statindex)
    {
        if (__Hotfix0_SetData != null)
        {
            __Hotfix0_SetData.__Gen_Delegate_Imp142(this, _attribute, _value, _index, _gridType, _Slot,_statindex);
            return;
        }
        attribute.text = _attribute;
        value.text = _value;
        GridType = _gridType;
        index = _index;
        Slot = _Slot;
        // An empty or null _statindex keeps the previous statindex, which stays null if SetData
        // never received a value.
        if (!string.IsNullOrEmpty(_statindex))
        {
            statindex = _statindex.Split(",");
        }
    }
    private static XLua.DelegateBridge __Hotfix0_SetData;


    /// <summary>
    /// 锁定按钮相应
    /// </summary>
    public void LockUp()
    {
        if (__Hotfix0_LockUp != null)
        {
            __Hotfix0_LockUp.__Gen_Delegate_Imp16(this);
            return;
        }
        lockup = !lockup;

        if (lockup)
        {
            GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.num += 1;
        }
        else
        {
            GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.num -= 1;
        }

        // Example: with oldCount 4, num rising from 2 to 3 gives 3 < 4, so the packet is sent.
        // Rising to 4 returns early, although lockup and num have already changed locally.
        if (GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.oldCount < 2 || GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.num >= GameScene.Game.UIForgeBox.uiForge.UIEquipBaptize.oldCount)
        {
            return;
        }
        // statindex must hold one or two integers: "3" gives index 3 and Indexes -1, while "3,1"
        // gives index 3 and Indexes 1.
        CEnvir.Enqueue(new LockUp()
        {
            index = int.Parse(statindex[0]),
            Lock = lockup,
            type = GridType,
            solt = Slot,
            Indexes = statindex.Length == 1 ? -1 : int.Parse(statindex[1]),
            lockindex = index
        });
    }
    private static XLua.DelegateBridge __Hotfix0_LockUp;
}
