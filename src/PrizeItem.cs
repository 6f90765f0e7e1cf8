/*
 * Shows one reward icon and count. On click it places a ClientUserItem of count 1 for that reward
 * on the cursor through GameScene.Game.MouseItem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Controls;
using Library;
using Client.Scenes;
using Client.Scenes.Views;
using Client.Models;
using Library.SystemModels;
using Client.Envir;

public class PrizeItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage reawrdImage;
    public Button myButton;
    public Text number;
    private ClientUserItem Item;

    public void OnPointerEnter(PointerEventData eventData)
    {

    }
    public void OnPointerExit(PointerEventData eventData)
    {

    }


    public void Init(int index, string _num)
    {
        // A negative id skips the lookup, so the icon texture and Item keep whatever an earlier
        // Init set.
        if (index >= 0)
        {
            var item = Globals.GetItemInfo(index);
            if (item != null)
            {
                Item = new ClientUserItem(item, 1);
                if (Item.Info == null)
                {
                    Item.Info = item;
                }
                reawrdImage.texture = GameScene.Game.RechargeRankingBox.rechargeRanking.library.CreateImage(item.Image, ImageType.Image).Image;
            }
            else
            {
                Debug.LogError("你是不是传错ID了！");
                // An unknown id logs an error and shows a blank 1x1 texture instead of an icon.
                reawrdImage.texture = new Texture2D(1, 1);
            }

        }
        reawrdImage.SetNativeSize();
        reawrdImage.gameObject.SetActive(true);
        number.text = _num;
        // Removing before adding keeps a single BtnClick subscription however many times Init runs
        // on a reused item.
        myButton.onClick.RemoveListener(BtnClick);
        myButton.onClick.AddListener(BtnClick);
    }

    /// <summary>
    /// Clearing Item makes BtnClick do nothing until the next Init with a known id.
    /// </summary>
    public void ResetData()
    {
        reawrdImage.gameObject.SetActive(false);
        number.text = "";
        Item = null;
    }

    public void BtnClick()
    {
        if (Item?.Info != null)
        {
            GameScene.Game.MouseItem = Item;
        }
    }
}
