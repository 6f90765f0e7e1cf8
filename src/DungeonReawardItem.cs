/*
 * A clickable reward cell in the dungeon detail area. Init shows the item's texture and builds a
 * ClientUserItem with a count of 1, and a click puts that item into GameScene.Game.MouseItem.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DungeonReawardItem : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public RawImage reawrdImage;
    public Button myButton;

    private ClientUserItem Item;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void Init(Texture2D texture, int index)
    {
        gameObject.SetActive(true);
        reawrdImage.texture = texture;
        reawrdImage.SetNativeSize();

        var iteminfo = Globals.GetItemInfo(index);
       
        Item = new ClientUserItem(iteminfo, 1);
        // If the constructor left Info unset, the looked-up ItemInfo is assigned here so that the
        // Info check in BtnClick passes.
        if (Item?.Info == null)
        {
            Item.Info = iteminfo;
        }
        myButton.onClick.RemoveListener(BtnClick);
        myButton.onClick.AddListener(BtnClick);
    }

    public void BtnClick()
    {
        if(Item?.Info!=null)
            GameScene.Game.MouseItem = Item;
    }

}
