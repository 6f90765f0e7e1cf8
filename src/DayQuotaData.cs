/*
 * Shows one reward item as an icon with a name-plus-count label. A click puts that item, with its
 * count, into GameScene.Game.MouseItem. SetData can run again on the same cell to reuse it.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DayQuotaData : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public Text num;
    public RawImage ItemRawImage;
    public Button mybutton;
    private ClientUserItem useItem;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void SetData(Texture2D texture, int itemindex, int count)
    {

        gameObject.SetActive(true);
        ItemRawImage.gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.SetNativeSize();

        var iteminfo = Globals.GetItemInfo(itemindex);

        num.text = string.Format("{0}+{1}", iteminfo.ItemName, count);

        useItem = new ClientUserItem(iteminfo, count);
        if (useItem?.Info == null)
        {
            useItem.Info = iteminfo;
        }
        // Removing before adding keeps exactly one BtnClick handler on the button when SetData
        // runs several times on a reused cell.
        mybutton.onClick.RemoveListener(BtnClick);
        mybutton.onClick.AddListener(BtnClick);
    }

    public void BtnClick()
    {
        if (useItem?.Info != null)
            GameScene.Game.MouseItem = useItem;
    }

}
