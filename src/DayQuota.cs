/*
 * Daily quota window with three DayQuotaItems. Init stores the gold-bar refresh cost from the
 * server packet and passes the first three gift entries to the items. Refresh asks for
 * confirmation, then sends TodayGiftRefresh if the user holds enough gold bars and otherwise shows
 * a shortage notice. The pointer handlers set the map's mouse-button state on press and release,
 * and Update clears a held item when a touch begins.
 */
using Client.Controls;
using Client.Envir;
using static Client.Scenes.GameScene;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DayQuota : MonoBehaviour, IPointerMoveHandler
        , IPointerDownHandler, IPointerUpHandler
{
    public List<DayQuotaItem> DayQuotaItems = new List<DayQuotaItem>();
    public Button DayQuotaTips;
    public Button Close;

    private int refreshAmount;
    private void Awake()
    {
        DayQuotaTips.onClick.AddListener(delegate
        {
            // The tips button toggles the box, and the tips text is loaded only when the box
            // becomes shown.
            Game.TipsBox.IsShow = !Game.TipsBox.IsShow;
            if (Game.TipsBox.IsShow)
            {
                Game.TipsBox.Tips.ShowTips(@"http://update.example/upload/GameUpdate/ChuanQi3/Tips/DayQuota.txt");
            }
        });
        Close.onClick.AddListener(delegate
        {
            Game.DayQuotaBox.Visible = false;
        });
    }
    
    public void OnPointerMove(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a right press sets MapButtons to Right, but any release resets it to Middle.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (Game != null)
            {
                Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Game != null)
        {
            Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    public void Refresh()
    {
        DXMessageBox DXMessageBox = DXManager.InitObject<DXMessageBox>();
        DXMessageBox.message = string.Format("刷新物品将花费{0}根金条，是否继续刷新？", refreshAmount);
        DXMessageBox.caption = "刷新物品";
        DXMessageBox.buttons = DXMessageBoxButtons.YesNo;
        DXMessageBox.YesButton.MouseClick += (o1, e1) =>
        {
            // The balance is checked when Yes is clicked, not when the box opens; refreshAmount
            // stays 0 until Init has run.
            if (Game.User.GoldBar >= refreshAmount)
            {
                // Sends the cost that was shown, so refreshAmount 5 sends Count 5.
                CEnvir.Enqueue(new TodayGiftRefresh() { Count = refreshAmount });
            }
            else
            {
                DXMessageBox tipBox = DXManager.InitObject<DXMessageBox>();
                tipBox.message = @"金条不足！";
                tipBox.caption = "提示";
                tipBox.buttons = DXMessageBoxButtons.OK;
            }
        };
    }
    public void Init(GetClientToDayGift p)
    {
        // Expects at least three entries in p.ClientToDayGift and at least three DayQuotaItems;
        // fewer causes an out-of-range exception.
        refreshAmount = p.JtCount;
        DayQuotaItems[0].Setdata(p.ClientToDayGift[0]);
        DayQuotaItems[1].Setdata(p.ClientToDayGift[1]);
        DayQuotaItems[2].Setdata(p.ClientToDayGift[2]);
    }

    private void Update()
    {
        // Mirrors DailyRecharge.Update: a new first touch drops the item that a slot click placed
        // in Game.MouseItem.
        if (Input.touchCount > 0)
        {
            Touch Touch0 = Input.GetTouch(0);
            if (Touch0.phase == TouchPhase.Began && Game.MouseItem != null)
            {
                Game.MouseItem = null;
            }
        }
    }
}
