/*
 * One reward slot in an investment row, showing an item icon with its count. Clicking the slot
 * puts a client item for that reward on the game's cursor, and LevelInvestment clears it again on
 * the next touch.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.SystemModels;
using Library;
using Library.Network.ClientPackets;
using Client.Scenes.Views;
using Client.Envir;
using Client.Scenes;
using UnityEngine.EventSystems;

public class LevelInvestmentItem : MonoBehaviour, IPointerExitHandler , IPointerEnterHandler
{
    public RawImage ItemRawImage;
    public Text num;
    public Button mybutton;
    private ClientUserItem userItem;

    void Awake()
    {
        // The item is handed over only once SetData has built it with item info; before that a
        // click does nothing.
        mybutton.onClick.AddListener((() =>
        {
            if (userItem?.Info != null)
                GameScene.Game.MouseItem = userItem;
        }));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Builds a new ClientUserItem on every call, so the slot always reflects the latest item index
    /// and count and also reactivates a hidden slot.
    /// </summary>
    public void SetData(Texture2D texture, int itemindex, int count)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.SetNativeSize();

        num.text = count.ToString();  
        var info = Globals.GetItemInfo(itemindex);
        this.userItem = new ClientUserItem(info, count);
        if (userItem?.Info == null)
            userItem.Info = info;
    }
}
