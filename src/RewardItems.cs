/*
 * One reward slot. Init shows the item's icon and count and builds a ClientUserItem from the item
 * id. Clicking the button then sets that item as the game scene's MouseItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Client.Controls;
using Library;
using Library.SystemModels;
using Client.Utils;

public class RewardItems : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    #region Serializable Fields

    public RawImage ReawrdImage;

    public Button ReawrdBtn;

    public Text num;

    ClientUserItem Item;

    #endregion Serializable Fields

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    public void Init(Texture2D texture, int index, int count)
    {
        ReawrdImage.texture = texture;
        ReawrdImage.SetNativeSize();
        ReawrdImage.gameObject.SetActive(true);
        this.num.text = count.ToString();

        ItemInfo info = Globals.GetItemInfo(index);
        Item = new ClientUserItem(info, count);
        if (Item?.Info == null)
        {
            Item.Info = info;
        }
        // Removing the listener before adding it keeps repeated Init calls from stacking several
        // click handlers.
        this.ReawrdBtn.onClick.RemoveListener(BtnClick);
        this.ReawrdBtn.onClick.AddListener(BtnClick);
    }

    public void BtnClick()
    {
        // Nothing is set when the id found no item info.
        if (Item?.Info!=null)
        {
            Client.Scenes.GameScene.Game.MouseItem = Item;
        }       
    }
}
