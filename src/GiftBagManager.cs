/*
 * Holds the gift bags sent by the server, wrapped as read-only GiftBagData and sorted into two
 * lists by Type, and triggers the two gift panels to rebuild. Init clears both lists on every
 * call, so each call replaces the previous set. The list objects themselves are never replaced, so
 * panels that keep a reference to them see the new contents.
 */
using Client.Scenes;
using Library;
using Library.SystemModels;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A read-only copy of one ClientGiftBag's fields, taken at construction. The panels read its
/// State, 0 or 1, to choose between paying and claiming.
/// </summary>
public class GiftBagData
{
    public int index { get { return m_index; } }
    private int m_index;

    public string Name { get { return m_name; } }
    private string m_name;

    public string ItemId { get { return m_ItemId; } }
    private string m_ItemId;

    public int Type { get { return m_type; } }
    private int m_type;

    public int Recharge { get { return m_Recharge; } }
    private int m_Recharge;

    public int Cost { get { return m_cost; } }
    private int m_cost;

    public string RechargeId { get { return m_RechargeId; } }
    private string m_RechargeId;

    public int ImageIndex { get { return m_Imageindex; } }
    private int m_Imageindex;

    public bool IsGet { get { return m_IsGet; } }
    private bool m_IsGet;

    public string EquipImgIndex { get { return _EquipImgIndex; } }
    private string _EquipImgIndex;
    public int State { get { return _State; } }
    private int _State;
    public GiftBagData(ClientGiftBag giftBag)
    {
        m_index = giftBag.index;
        m_name = giftBag.Name;
        m_ItemId = giftBag.ItemId;
        m_type = giftBag.Type;
        m_Recharge = giftBag.Recharge;
        m_cost = giftBag.cost;
        m_RechargeId = giftBag.RechargeID;
        m_Imageindex = giftBag.ImageIndex;
        m_IsGet = giftBag.IsGet;
        _EquipImgIndex = giftBag.EquipImgIndex;
        _State = giftBag.state;
    }
}

public class GiftBagManager : SingleInstance.SingleInstance<GiftBagManager>
{
    public List<GiftBagData> GiftBags { get { return m_gifts; } }
    private List<GiftBagData> m_gifts;

    public List<GiftBagData> Datas { get { return datas; } }
    private List<GiftBagData> datas;
    public GiftBagManager()
    {
        m_gifts = new List<GiftBagData>();
        datas = new List<GiftBagData>();
    }
    /// <summary>
    /// The bags are sorted only when the first bag exists and has a non-empty ItemId: Type 1 goes
    /// into GiftBags, Type 2 into Datas, and any other Type is dropped. Both panels' Init then run
    /// in this order. Otherwise the lists stay empty and neither panel is called.
    /// </summary>
    public void Init(List<ClientGiftBag> giftBags)
    {
        var gift = giftBags.FirstOrDefault();
        m_gifts.Clear();
        datas.Clear();
        if (gift != null && gift.ItemId != "")
        {
            for (int i = 0; i < giftBags.Count; i++)
            {
                if (giftBags[i].Type == 1)
                {
                    m_gifts.Add(new GiftBagData(giftBags[i]));
                }
                else if (giftBags[i].Type == 2)
                {
                    datas.Add(new GiftBagData(giftBags[i]));
                }
            }
            GameScene.Game.UiGenerousGiftBox.GenerousGift.Init();
            GameScene.Game.UiRechargeBox.RechargeGift.Init();
        }
    }
}
