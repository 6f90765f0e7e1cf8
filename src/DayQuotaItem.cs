/*
 * Fills one daily discount offer card from a ClientTodayGift and starts its purchase. Awake loads
 * the Game image library and wires the Buy button. Setdata needs that library, and it stores the
 * offer's id, price, type, item name and count in fields the Buy handler reads later. A GM account
 * pays by sending a PaySelect packet, and other accounts pay through SDKManager.Pay.
 */
using Library;
using Library.Network.ClientPackets;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DayQuotaItem : MonoBehaviour {

    public Button Buy;
    public Text OldPrice;
    public Text DisCount;
    public Text Price;
    public List<DayQuotaData> DayQuotaData = new List<DayQuotaData>();

    //下划线文本  
    public UnderLineText underLine;

    private string RechargeID;
    private int Recharge;
    private int Type;
    private int Index;
    private Client.Envir.MirLibrary library;
    private bool IsGet;
    private string ItemName;
    private int Count;
    private void Awake()
    {
        Client.Envir.CEnvir.LibraryList.TryGetValue(LibraryFile.Game, out library);
        Buy.onClick.AddListener(() =>
        {
            // Once the last Setdata has marked the offer as bought (IsGet), a click does nothing,
            // so neither payment path starts for a purchased card.
            if(!IsGet)
            {
                if (SingleInstance.SingleInstance<PrepaditDataManager>.instance.IsGM)
                {
                    Client.Envir.CEnvir.Enqueue(new PaySelect { appproductID = RechargeID, cName = Client.Scenes.GameScene.Game.User.Name, Type = Type });
                }
                else
                {
                    SingleInstance.MonoSingleInstanceDontDestroy<SDKManager>.instance.Pay(RechargeID.ToString(), ItemName, Recharge, Count, Recharge, "个", "每日折扣:" + ItemName);
                }
            }            
        });

       
    }
  



    public void Setdata(ClientTodayGift info)
    {
        OldPrice.text = string.Format("原价：￥{0}元", info.Cost);
        underLine.underLineType = UnderLineType.Center;
        underLine.linkText = OldPrice;
        underLine.CreateUnderLine();
        IsGet = info.IsGet;
        DisCount.text = string.Format("{0}折", info.DisCount);
        RechargeID = info.RechargeID;
        Type = info.Type;
        Index = info.Index;
        // For a bought offer the price label shows a fixed purchased text, but Recharge is still
        // stored below.
        if (!info.IsGet)
        {
            Price.text = string.Format("￥{0}", info.Recharge);
        }
        else
        {
            Price.text = "已购买";
        }
        Recharge = info.Recharge;
        var iteminfo = Globals.GetItemInfo(info.Item);
        ItemName = iteminfo.ItemName;
        Count = info.Count;
        // Only the first DayQuotaData cell receives the offer's item, using the texture for the
        // item's Image index in the Game library.
        DayQuotaData[0].SetData(library.CreateImage(iteminfo.Image, Client.Envir.ImageType.Image).Image, iteminfo.Index, info.Count);
      
    }


}
