/*
 * One VIP gift row. SetData shows the level text, sets the claim button from a state code, stores
 * the gift id and fills one VIPGiftItem per entry parsed from VIPItemId. Clicking the button
 * queues GetVipGiftBagId with that id through CEnvir.Enqueue. Awake disables the button until a
 * state code of 0 enables it, and it fetches the Interface library used for the item images.
 */
using System;
using System.Collections.Generic;
using Client.Envir;
using Library;
using Library.Network.ClientPackets;
using Library.SystemModels;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using VipType = Library.VipType;

[Hotfix]
public class VIPGiftNode : MonoBehaviour {
    public List<VIPGiftItem> VIPGiftItems = new List<VIPGiftItem>();
    public Text ReceiveStatus;
    public Text VIPLevel;
    public Button ReceiveBtn;

    MirLibrary library;
    int Id;

    void Awake() {
        ReceiveBtn.enabled = false;
        ReceiveBtn.onClick.AddListener(ReceiveBtnClick);
        CEnvir.LibraryList.TryGetValue(LibraryFile.Interface, out library);
    }

    /// <summary>
    ///设置节点数据
    /// </summary>
    public void SetData(VIPGiftData data) {
        VIPLevel.text = data.VIPClass;
        ChangeReceiveStatus(data.State);
        Id = data.Id;
        // The item list is passed by reference together with the parsed entry count. The loop
        // below then writes one slot per entry, in parse order.
        Helpers.Constitute(ref VIPGiftItems, SingleInstance<Helpers>.instance.GetItem(data.VIPItemId, ";", ",").Count, false);
        int index = 0;
        foreach (var item in SingleInstance<Helpers>.instance.GetItem(data.VIPItemId, ";", ",")) {
            ItemInfo info = Globals.GetItemInfo(item.Key);
            int image = info.Image;
            // Items with the Gold effect use interface image 120 instead of their own Image value.
            if (info.Effect == ItemEffect.Gold) {
                image = 120;
            }

            // The image comes from the library fetched in Awake, and the entry's key and value go
            // in as the item index and count.
            VIPGiftItems[index]
                .SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            index++;
        }
    }

    /// <summary>
    /// 领取按钮点击
    /// </summary>
    void ReceiveBtnClick() {
        CEnvir.Enqueue(new GetVipGiftBagId {Id = Id});
    }

    /// <summary>
    /// 更改领取按钮的状态
    /// 0 为可领取
    /// 1 为 已领取
    /// 2 为 不可领取
    /// </summary>
    void ChangeReceiveStatus(int state) {
        // State codes other than 0, 1 and 2 leave the button and the text as they were.
        switch (state) {
            case 0:
                ReceiveBtn.enabled = true;
                ReceiveStatus.text = "领取";
                break;
            case 1:
                ReceiveBtn.enabled = false;
                ReceiveStatus.text = "已领取";
                break;
            case 2:
                ReceiveBtn.enabled = false;
                ReceiveStatus.text = "不可领取";
                break;
        }
    }
}
