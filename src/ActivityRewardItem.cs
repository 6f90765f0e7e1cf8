/*
 * Shows one activity reward icon. When it is clicked, it puts a ClientUserItem of count 1, built
 * from the reward's item index, onto GameScene.Game.MouseItem. Init has to run before a click does
 * anything, because Init builds Item and wires the button.
 */
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class ActivityRewardItem : MonoBehaviour,IPointerExitHandler,IPointerEnterHandler
{
    public RawImage reawrdImage;
    public Button myButton;
    
    ClientUserItem Item;
    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }

    /// <summary>
    /// Called once per reward shown. It activates the object and sizes the image to its texture.
    /// </summary>
    public void Init(Texture2D texture,int index)
    {
        gameObject.SetActive(true);
        reawrdImage.texture = texture;
        reawrdImage.SetNativeSize();
        ItemInfo itemInfo = Globals.GetItemInfo(index);
        Item = new ClientUserItem(itemInfo, 1);

        if (Item != null && Item.Info == null)
            Item.Info = itemInfo;

        // Removing the handler before adding it stops repeated Init calls from stacking duplicate
        // click handlers.
        myButton.onClick.RemoveListener(BtnClick);
        myButton.onClick.AddListener(BtnClick);

    }

    public void BtnClick()
    {
        if (Item != null && Item.Info != null)
        {
            GameScene.Game.MouseItem = Item;
        }
    }

}
