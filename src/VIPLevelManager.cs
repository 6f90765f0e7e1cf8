/*
 * A singleton holding the player's VIP level, the total recharge, and the per-level cost, icon and
 * frame lists. Init loads all of them from StartInformation, and SetVipLevel later changes only
 * the level and the total. The icon and frame lookups both map a level to a list entry in the same
 * way.
 */
using System.Collections.Generic;
using Library;
using SingleInstance;
using UnityEngine;
using XLua;

/// <summary>
/// VIP等级管理类
/// </summary>
[Hotfix]
public class VIPLevelManager : SingleInstance<VIPLevelManager> {

    /// <summary>
    /// VIP等级
    /// </summary>
    private int m_vip;

    /// <summary>
    /// 累计充值
    /// </summary>
    private long m_TotalRechargeAmount;

    /// <summary>
    /// 等级花费列表
    /// </summary>
    private List<int> m_VipCost = new List<int>();
    
    /// <summary>
    /// vip icon
    /// </summary>
    private List<int> m_VipIcon = new List<int>();

    /// <summary>
    /// VIP  FRAME
    /// </summary>
    private List<int> m_VipFrame = new List<int>();

    /// <summary>
    /// 当前VIP等级
    /// </summary>
    public int Vip => m_vip;

    /// <summary>
    /// 累计充值
    /// </summary>
    public long TotalRechargeAmount => m_TotalRechargeAmount;

    /// <summary>
    /// vip数值
    /// </summary>
    public List<int> VipCost => m_VipCost;

    /// <summary>
    /// VIP数值
    /// </summary>
    public List<int> VipIcon => m_VipIcon;

    /// <summary>
    /// VIP数值
    /// </summary>
    public List<int> VipFrame => m_VipFrame;

    /// <summary>
    /// 下个VIP所需金额
    /// </summary>
    public int NextVipCost => m_VipCost.Count > m_vip ? m_VipCost[m_vip] : m_VipCost[m_VipCost.Count - 1];

    /// <summary>
    /// 获取当前的VIP等级ICON
    /// </summary>
    public int CurrentVipIcon(int vip) {
        // Level 0 gives 0, and a level n inside the list gives entry n-1; for example, level 2
        // returns m_VipIcon[1]. A level at or past Count gives the last entry, so Count 3 with
        // level 5 returns m_VipIcon[2]. Negative levels fall through to return 0.
        if (m_VipIcon.Count > vip) {
            if (vip == 0) {
                return 0;
            }
            if (vip >  0) {
                return m_VipIcon[vip - 1];
            } 
        } else {
            return m_VipIcon[m_VipIcon.Count - 1];
        }
        return 0;
    }
    
    /// <summary>
    /// 获取当前的VIP等级边框
    /// </summary>
    public int CurrentVipFrame(int vip) {
        // This uses the same level mapping as CurrentVipIcon, applied to m_VipFrame.
        if (m_VipFrame.Count > vip) {
            if (vip == 0) {
                return 0;
            }
            if (vip >  0) {
                return m_VipFrame[vip - 1];
            } 
        } else {
            return m_VipFrame[m_VipFrame.Count - 1];
        }
        return 0;
    }

    public void Init(StartInformation info) {
        m_vip = info.VipLevel;
        // The lists from StartInformation are kept by reference and replace the empty lists
        // created when the fields were set up.
        m_VipCost = info.VIPList;
        m_VipIcon = info.VIPIconList;
        m_VipFrame = info.VIPFrameList;
        m_TotalRechargeAmount = info.TotalRechargeAmount;
    }

    /// <summary>
    /// The lists stay as they are, so NextVipCost reads m_VipCost at the new level. For example,
    /// level 3 reads m_VipCost[3], and once the level reaches the list length it reads the last
    /// entry.
    /// </summary>
    public void SetVipLevel(long _RechargeAmount,int _vip) {
        m_TotalRechargeAmount = _RechargeAmount;
        m_vip = _vip;
    }
}
