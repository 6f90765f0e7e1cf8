/*
 * Hosts a red-envelope withdrawal panel from the "Prefabs/RedEnvelopeWithdrawal" resource in a
 * fixed, fully transparent 964 by 594 window without title, footer or close button. Every change
 * in visibility resets the prefab to its content view: it turns off the BindAlipay and Withdrawal
 * sub-views and turns content on. Hiding also closes the game's TipsBox when one exists. Start
 * clears drawn edges and turns off texture drawing, and Dispose destroys the stored reference.
 */
using System;
using Client.Controls;
using Client.Envir;
using Library.Network.ClientPackets;
using Client.Models;
using UnityEngine;
using UnityEngine.UI;
using Client.UserModels;
using Client.Scenes;

/// <summary>
/// 红包对话框交互逻辑类
/// </summary>
public class RedEnvelopesDialog : DXWindow
{
    /// <summary>
    /// 窗口类型
    /// </summary>
    public override WindowType Type => WindowType.None;
    public override bool CustomSize => false;
    public override bool AutomaticVisiblity => true;
    
    /// <summary>
    /// 绑定红包业务逻辑
    /// </summary>
    public RedEnvelopeWithdrawal RedEnvelopeWithdrawal;
    /// <summary>
    /// 窗口状态是否变化过程
    /// </summary>
    /// <param name="oValue"></param>
    /// <param name="nValue"></param>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // Runs on both show and hide, so whichever sub-view was left open, the panel reopens on
        // the content view; the null check skips the reset when no component is stored.
        if (RedEnvelopeWithdrawal != null)
        {
            RedEnvelopeWithdrawal.BindAlipay.gameObject.SetActive(false);
            RedEnvelopeWithdrawal.Withdrawal.gameObject.SetActive(false);
            RedEnvelopeWithdrawal.content.gameObject.SetActive(true);
        }

        if (!Visible && GameScene.Game.TipsBox != null)
            GameScene.Game.TipsBox.Visible = false;//游戏画面背包TIpsBox关闭
    }
    protected override void Awake()
    {
        base.Awake();

        name = "RedEnvelopesDialog";
       
        HasTitle = false;            //没有标题
        HasFooter = false;           //没有脚
        HasTopBorder = false;        //没有上边框
        TitleLabel.Visible = false;  //标题Text不显示
        CloseButton.Visible = false; //隐藏关闭按钮
        // Opacity 0 makes the window itself invisible, so only the prefab's own graphics show.
        Opacity = 0.0f;              //全透明
        BackColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        ForeColour = new Color(0.0627451f, 0.03137255f, 0.03137255f);
        Movable = false;             //不允许拖拽窗口
        Size = new Vector2Int(964, 594);

        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/RedEnvelopeWithdrawal") as GameObject);
        obj.transform.SetParent(this.transform);
        // The same (2, -33) offset as the quest prefab: 2 right and 33 down in local space.
        obj.transform.localPosition = new Vector3(2, -33, 0);
        RedEnvelopeWithdrawal = obj.GetComponent<RedEnvelopeWithdrawal>();
    }
    void Start()
    {
        ClearDrawEdges();
        // Set after Awake has run, which leaves the window with neither drawn edges nor a drawn
        // texture.
        DrawTexture = false;         //使用贴图不绘制
    }
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if(disposing)
        {
            GameObject.Destroy(RedEnvelopeWithdrawal);
            // Clearing the field means any later visibility change fails the null check in
            // OnVisibleChanged and skips the sub-view reset.
            RedEnvelopeWithdrawal = null;
        }
    }
}
