/*
 * A single purchasable row in the daily-picks panel. Awake wires the buy button, fetches the info
 * for item 858 used as the price icon, and looks up the ExItemImages library. SetData fills the
 * labels and icons and lays out one DailyPicksItem for each reward entry parsed from ItemId.
 * SetData uses the library and the item info, so it relies on Awake having run first.
 */
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyPicksNode : MonoBehaviour
{
    public List<DailyPicksItem> DailyPicksItems = new List<DailyPicksItem>();
    public Text LimitCount;
    public Text Price;
    public RawImage Bullion;
    public Text BtnText;
    public Text Name;
    public Button BuyButton;

    MirLibrary library;
    ItemInfo ItemInfo;
    private int Index;
    private void Awake()
    {
        BuyButton.onClick.AddListener(delegate
        {
            // Index is read at click time, not at wiring time, so the request carries whatever
            // SetData stored most recently.
            CEnvir.Enqueue(new BuyEveryGift() { Id = Index });
        });
        ItemInfo = Globals.GetItemInfo(858);
        CEnvir.LibraryList.TryGetValue(LibraryFile.ExItemImages, out library);
    }

    public void SetData(DailyPicksData data)
    {
        Index = data.Index;
        // Shows the bought count over the daily limit, for example 1/3.
        LimitCount.text = string.Format("每日限购次数：{0}/{1}", data.BuyCount, data.LimitCount);
        Price.text = string.Format("现价：{0}", data.Recharge);
        Bullion.texture = library.CreateImage(ItemInfo.Image, ImageType.Image).Image;
        Name.text = data.Name;
        if (data.IsGet)
        {
            BtnText.text = "已购买";
        }
        else
        {
            BtnText.text = "购买";
        }
        // Called with the entry count before the loop below indexes DailyPicksItems by position,
        // so the list must hold at least that many slots.
        Helpers.Constitute(ref DailyPicksItems, Helpers.instance.GetItem(data.ItemId,";",",").Count);
        int index = 0;
        foreach (KeyValuePair<int, int> item in Helpers.instance.GetItem(data.ItemId, ";", ","))
        {
            ItemInfo userItem = Globals.GetItemInfo(item.Key);
            var image = userItem.Image;
            // Gold-effect items always get icon 120, whatever their own Image value.
            if (userItem.Effect == ItemEffect.Gold)
            {
                image = 120;
            }
            DailyPicksItems[index].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            index++;
        }
    }
}
