/*
 * Shows one reward slot in a VIP gift. SetData activates it, shows the icon and count and builds a
 * ClientUserItem from the item index, and a click puts that item on the game's mouse.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using SUIFW;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

 public class VIPGiftItem : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
	public RawImage ItemRawImage;
    public Text num;
    public Button mybutton;

    ClientUserItem userItem;
	void Awake()
	{
        mybutton.onClick.AddListener(delegate
        {
            // Before SetData runs, userItem is null, so clicks do nothing.
            if (userItem?.Info != null)
            {
                GameScene.Game.MouseItem = userItem;
            }

        });
    }

    
	public void OnPointerEnter(PointerEventData eventData)
	{
    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void SetData(Texture2D texture,int itemindex,int count)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.SetNativeSize();

        num.text = count.ToString();

        var iteminfo = Globals.GetItemInfo(itemindex);
        userItem = new ClientUserItem(iteminfo, count);
        // If the new item carries no Info, the info looked up by index is set on it directly.
        if (userItem?.Info == null)
        {
            userItem.Info = iteminfo;
        }
    }
}
