/*
 * Fills one gift row from a GemSpecialData: labels, a fixed icon, the buy button text, and one
 * GemSpecialItem per reward parsed from the entry's ItemId string. The buy button sends a
 * BuyGemGift request for the row's Index.
 */
using System.Collections.Generic;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;

public class GemSpecialNode : MonoBehaviour
{
    public List<GemSpecialItem> GemSpecialItems = new List<GemSpecialItem>();

    public Text LimitCount;
    public Text Price;
    
    
    public RawImage Bullion;
	private MirLibrary library;
	public Text BtnText;
	public Text Name;
	public Button BuyButton;

	private ItemInfo ItemInfo;
	private int Index;
	
    private void Awake()
    {
        BuyButton.onClick.AddListener(() =>
        {
            // Index is read at click time, so the request uses the entry from the latest SetData.
            CEnvir.Enqueue(new BuyGemGift(){Id = Index});
        });
        
        // Awake must run before SetData, which uses this ItemInfo and the library loaded below.
        ItemInfo =  Globals.GetItemInfo(858);

        CEnvir.LibraryList.TryGetValue(LibraryFile.Interface, out library);



    }

    public void SetData(GemSpecialData data)
    {
        Index = data.Index;
        // Shows the bought count over the limit; for example, 1/3 after one of three weekly
        // purchases.
        LimitCount.text = string.Format("周限购次数：{0}/{1}", data.BuyCount, data.LimitCount);
        Price.text = string.Format("现价：{0}", data.Recharge);
        Bullion.texture = library.CreateImage(ItemInfo.Image, ImageType.Image).Image;
        Name.text = data.Name;

        if (data.IsGet == true)
	    {
		    BtnText.text = "已购买";
	    }
	    else
	    {
			BtnText.text = "购买";
	    }

        // GetItem yields item index to count pairs; its count sizes the item list before the loop
        // fills it by position.
        Helpers.Constitute(ref GemSpecialItems, SingleInstance<Helpers>.instance.GetItem(data.ItemId,";",",").Count);

        var index = 0;

        foreach (var item in SingleInstance<Helpers>.instance.GetItem(data.ItemId, ";", ","))
        {
            var info = Globals.GetItemInfo(item.Key);
            var image = info.Image;
            // Items with the Exp effect are drawn with image 120 instead of their own image.
            if (info.Effect == ItemEffect.Exp)
            {
	            image = 120;
            }
            GemSpecialItems[index].SetData(library.CreateImage(image, ImageType.Image).Image,item.Key,item.Value);
            index++;
        }
    }
}
