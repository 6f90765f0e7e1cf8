/*
 * Shows one reward item inside a gift row. SetData sets its icon and count and builds a
 * ClientUserItem from the item index. A click on the button then puts that item into
 * GameScene.Game.MouseItem, which GemSpecial clears on the next touch.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GemSpecialItem : MonoBehaviour, IPointerExitHandler, IEventSystemHandler,IPointerEnterHandler
{
    public RawImage ItemRawImage;
    public Text num;
    public Button mybutton;
    private ClientUserItem userItem;

    void Awake()
    {
        mybutton.onClick.AddListener(() =>
        {
            // The item is handed over only when its Info is set, so an unknown index leaves
            // MouseItem unchanged.
            if (userItem?.Info != null)
            {
                GameScene.Game.MouseItem = userItem;
            }
        });
    }

    #region 实现鼠标事件接口

    /// <summary>
    /// 实现 IPointerEnterHandler 接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    /// <summary>
    /// 实现IPointerExitHandler 接口
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {

    }
    #endregion

    public void SetData(Texture2D texture, int itemindex, int count)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        // SetNativeSize resizes the image to the pixel size of its texture.
        ItemRawImage.SetNativeSize();
        num.text = count.ToString();

        var info = Globals.GetItemInfo(itemindex);
        userItem = new ClientUserItem(info,count);

        if(userItem?.Info==null)
        userItem.Info = info;

    }

}
