/*
 * Shows a recharge ranking panel from the "Prefabs/UIRechargeRanking" resource in a fixed 900 by
 * 480 window with no title, footer, top border or close button. Awake instantiates the prefab at
 * the window's origin and keeps its RechargeRanking component, and Start clears the window's drawn
 * edges. Hiding the window also hides the game's TipsBox when one exists, and a mouse press brings
 * the window to the front. Dispose destroys the prefab instance.
 */
using System;
using Client.Controls;
using Client.Models;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.UserModels;
using Client.Scenes;

/// <summary>
/// 充值排行榜对话框交互逻辑类
/// </summary>
public class RechargeRankingDialog : DXWindow
{
    /// <summary>
    /// 窗口类型
    /// </summary>
    public override WindowType Type => WindowType.None;
    public override bool CustomSize => false;
    public override bool AutomaticVisiblity => true;
    /// <summary>
    /// 绑定充值排行榜
    /// </summary>
    public RechargeRanking rechargeRanking;
    /// <summary>
    /// 窗口状态是否变化过程
    /// </summary>
    /// <param name="oValue"></param>
    /// <param name="nValue"></param>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);

        // Runs after the base handler, so Visible already holds the new state; the TipsBox is only
        // hidden on a hide, and a null TipsBox is skipped.
        if (!Visible && GameScene.Game.TipsBox != null)
            GameScene.Game.TipsBox.Visible = false;
    }
    protected override void Awake()
    {
        base.Awake();

        name = "RechargeRankingDialog";
        Movable = false;             //没有移动
        HasTitle = false;            //没有标题
        HasFooter = false;           //没有脚
        HasTopBorder = false;        //没有上边框
        TitleLabel.Visible = false;  //标题Text不显示
        CloseButton.Visible = false; //隐藏关闭按钮
        DrawTexture = false;         //使用贴图不绘制
        Opacity = 0.7f;              //不透明
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        Size = new Vector2Int(900, 480);
    
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/UIRechargeRanking") as GameObject);
        obj.transform.SetParent(this.transform);
        obj.transform.localPosition = new Vector3(0, 0, 0);
        rechargeRanking = obj.GetComponent<RechargeRanking>();
    }
    /// <summary>
    /// Unity calls Start after Awake, so edges are cleared once the window setup in Awake has run.
    /// </summary>
    void Start()
    {
        ClearDrawEdges();
    }
    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // Unity UI draws siblings in hierarchy order, so moving to the last sibling draws this
        // window over the others under the same parent.
        transform.SetAsLastSibling(); //当前UI显示在最前方
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the prefab's GameObject and clears the field, so a second dispose does nothing
        // here.
        if(disposing && rechargeRanking != null)
        {
            GameObject.Destroy(rechargeRanking.gameObject);
            rechargeRanking = null;
        }
    }
}
