/*
 * Displays and buys one flower-shop offer. SetData stores the offer's index, type and price, lays
 * out the price, discount and limit labels for that type, and creates one prize icon per item in
 * the offer's item list. The Buy button compares the price with the user's gold for type 3 and
 * with gold bars for every other type. If the user can pay, it queues a BuyFlower packet carrying
 * the stored index; otherwise it shows a message box. SetData must run before the first click,
 * because the check uses the values it stores.
 */
using Client.Controls;
using Client.Envir;
using static Client.Scenes.GameScene;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloristListReward : MonoBehaviour
{
    public Button Buy;

    public Text Price;

    public Text Count;

    public List<FlowerListRewardPrize> flowerListRewardPrizes = new List<FlowerListRewardPrize>();

    MirLibrary library;

    public Text DisCount;

    public Text OldPrice;

    public UnderLineText underLine;

    /// <summary>
    /// Offer index taken from the packet. It is sent back unchanged in BuyFlower.
    /// </summary>
    private byte id;

    public Image DiscountImage;

    /// <summary>
    /// Chooses both the label layout in SetData and the currency used by the Buy check.
    /// </summary>
    private int type;

    private double price;

    private void Awake()
    {
        Buy.onClick.AddListener(() =>
        {
            if (type == 3)
            {
                // For example, with a price of 500 and 499 gold this check fails and the message
                // box opens instead of a purchase.
                if (Game.User.Gold >= price)
                {
                    CEnvir.Enqueue(new BuyFlower() { ID = id });
                }
                else
                {
                    DXMessageBox messageBox = DXManager.InitObject<DXMessageBox>();
                    messageBox.message = "金币不足！";
                    messageBox.caption = "提示";
                    messageBox.buttons = DXMessageBoxButtons.OK;
                }
            }
            else
            {
                // Every type other than 3, including values outside 1 to 3, is paid in gold bars.
                if (Game.User.GoldBar >= price)
                {
                    CEnvir.Enqueue(new BuyFlower() { ID = id });
                }
                else
                {
                    DXMessageBox messageBox = DXManager.InitObject<DXMessageBox>();
                    messageBox.message = "金条不足！";
                    messageBox.caption = "提示";
                    messageBox.buttons = DXMessageBoxButtons.OK;
                }
            }
        });
    }

    public void SetData(Library.FloristList info)
    {
        // TryGetValue leaves library null when Prguse is not in the list, and the icon loop below
        // relies on it.
        CEnvir.LibraryList.TryGetValue(LibraryFile.Prguse, out library);
        this.id = info.Index;
        this.type = info.Type;
        this.price = info.Price;
        // A type outside 1 to 3 matches no branch, so this cell keeps the labels it showed before.
        if (type == 1)
        {
            DiscountImage.gameObject.SetActive(true);
            DisCount.text = $"{info.Discount}折";
            Price.text = $"{info.Price}金条";
            // Each type places Price at its own height (-137, -111 or -127) to fit the labels that
            // type shows.
            Price.transform.localPosition = new Vector3(0, -137, 0);
            OldPrice.gameObject.SetActive(true);
            
            OldPrice.text = $"原价:{info.originalPrice}金条";
            // All three branches rebuild the underline on OldPrice, even in the branches where
            // OldPrice is emptied and hidden.
            underLine.underLineType = UnderLineType.Center;
            underLine.linkText = OldPrice;
            underLine.CreateUnderLine();
            Count.text = $"每日限购:{info.Count}/{info.LimitationCount}";
        }
        else if (type == 2)
        {
            DiscountImage.gameObject.SetActive(false);
            DisCount.text = "";
            Price.text = $"{info.Price}金条";
            Price.transform.localPosition = new Vector3(0, -111, 0);
            OldPrice.gameObject.SetActive(false);
            OldPrice.text = "";
            underLine.underLineType = UnderLineType.Center;
            underLine.linkText = OldPrice;
            underLine.CreateUnderLine();
            Count.text = "";
        }
        else if (type == 3)
        {
            DiscountImage.gameObject.SetActive(true);
            DisCount.text = $"{info.Discount}折";
            Price.text = $"{info.Price}金币";
            Price.transform.localPosition = new Vector3(0, -127, 0);
            OldPrice.text = "";
            OldPrice.gameObject.SetActive(false);
            underLine.underLineType = UnderLineType.Center;
            underLine.linkText = OldPrice;
            underLine.CreateUnderLine();
            Count.text = $"仅限购买:{info.LimitationCount}次";
        }
        // The item string is parsed twice, splitting items on ';' and each key from its value on
        // ':'. The first parse sizes the prize pool and the second fills it in the same order.
        Helpers.Constitute(ref flowerListRewardPrizes, Helpers.instance.GetItem(info.ItemIndex, ";", ":").Count, true);
        int Length = 0;
        foreach (var item in Helpers.instance.GetItem(info.ItemIndex, ";", ":"))
        {
            ItemInfo itemInfo = Globals.GetItemInfo(item.Key);
            int image = itemInfo.Image;
            // Items with the Gold effect use image 120 instead of their own Image index.
            if (itemInfo.Effect == ItemEffect.Gold)
            {
                image = 120;
            }
            // Length counts the pairs seen so far, so the nth pair goes to the nth prize cell.
            flowerListRewardPrizes[Length].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            Length++;
        }
    }
}
