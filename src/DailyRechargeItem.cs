/*
 * One reward slot in a daily-recharge row. SetData shows the texture and the count and keeps a
 * ClientUserItem built from the item index. A click on the slot's button then hands that item to
 * Game.MouseItem until a touch-begin handler clears it.
 */
using Client.Envir;
using static Client.Scenes.GameScene;
using Library;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyRechargeItem : MonoBehaviour, IPointerEnterHandler
   , IPointerExitHandler
{
    public RawImage ItemRawImage;
    public Text num;
    public Button mybutton;

    private ClientUserItem userItem;

    private void Awake()
    {
        // userItem is null until SetData runs, so an early click leaves Game.MouseItem untouched.
        mybutton.onClick.AddListener(delegate
        {
            if ((userItem?.Info != null))
            {
                Game.MouseItem = userItem;
            }
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void SetData(Texture2D texture, int itemindex, int count)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        // Sizes the RawImage to the texture's pixel dimensions instead of stretching it.
        ItemRawImage.SetNativeSize();
        num.text = count.ToString();
		Library.SystemModels.ItemInfo info = Globals.GetItemInfo(itemindex);
        userItem = new ClientUserItem(info, count);
        if ((userItem?.Info == null))
        {
            userItem.Info = info;
        }
    }
}
