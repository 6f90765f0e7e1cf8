/*
 * Shows one sign-in reward cell. SetData sets the icon, count and badges, then builds a
 * ClientUserItem for the reward. Clicking the cell's button makes that item
 * GameScene.Game.MouseItem, and the panels clear it on the next touch.
 */
using Client;
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DailyAttendanceItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Button ItemButton;
    public RawImage ItemRawImage;
    public Text ItemCount;
    public Text VIPDouble;
    public Image SignEd;
    private ClientUserItem userItem;

    private void Awake()
    {
        // The SignEd mark stays hidden until SetData decides whether to show it.
        SignEd.gameObject.SetActive(false);
        ItemButton.onClick.AddListener(delegate
        {
            if (userItem?.Info != null)
            {
                // The item is handed over only once SetData has given it Info, so clicks on a cell
                // that was never filled do nothing.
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


    public void SetData(Texture2D texture, int itemindex, int count, int Day, int VIP, bool IsLian, int Multiple, int  AccumulativeDay)
    {
        gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.transform.localScale = new Vector3(1f, 1f, 1f);
        // Day set means a daily reward: VIP 3 shows "V3双倍", VIP 0 hides the badge, and SignEd
        // shows when IsLian is false. Day 0 means a streak reward: the badge text becomes "连续N天",
        // its visibility is left as it was, and SignEd shows only when Multiple is 2.
        if (Day != 0)
        {
            if (VIP == 0)
            {
                VIPDouble.gameObject.SetActive(false);
            }
            else
            {
                VIPDouble.gameObject.SetActive(true);
                VIPDouble.text = string.Format("V{0}双倍", VIP);
            }

            if (IsLian)
            {
                SignEd.gameObject.SetActive(false);
            }
            else
            {
                SignEd.gameObject.SetActive(true);
            }
        }
        else
        {
            VIPDouble.text = string.Format("连续{0}天", AccumulativeDay);
            if (Multiple == 2)
            {
                SignEd.gameObject.SetActive(true);
            }
            else
            {
                SignEd.gameObject.SetActive(false);
            }
        }
        // SetNativeSize sizes the RawImage to the new texture's pixel size, and the scale was
        // reset to 1 just before so the icon is not rescaled.
        ItemRawImage.SetNativeSize();
        ItemCount.text = count.ToString();
        var iteminfo = Globals.GetItemInfo(itemindex);

        userItem = new ClientUserItem(iteminfo, count);
        // If the ClientUserItem constructor left Info null, it is set directly, so the click
        // handler still has an item to hand over.
        if (userItem?.Info == null)
        {
            userItem.Info = iteminfo;
        }
    }
}
