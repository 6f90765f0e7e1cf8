/*
 * One row of a level-investment reward list. SetData fills the level texts, the claim button
 * state, and the icon and numbers of the first reward item from a LevelInvestmentData. The button
 * then enqueues a GetInvestmentInfoId packet that carries the Id stored by SetData, so SetData
 * must run before a click.
 */
using Client.Envir;
using DG.Tweening;
using UnityEngine.UI;
using Library;
using Library.Network.ClientPackets;
using System.Collections.Generic;
using UnityEngine;

public class LevelInvestmentNode : MonoBehaviour
{
    public Text LevelCount;
    public Text CurrentLevel;
    public Button ReceiveBtn;
    public Text ReceiveStatus;

    MirLibrary library;

    private int Id;


    public List<LevelInvestmentItem> LevelInvestmentItems = new List<LevelInvestmentItem>();

    public LevelInvestmentData LevelInvestmentData;

    void Awake()
    {
        ReceiveBtn.onClick.AddListener(ReceiveBtnClick);

        Client.Envir.CEnvir.LibraryList.TryGetValue(LibraryFile.ItemInfo, out library);
    }

    public void SetData(LevelInvestmentData data)
    {
        LevelInvestmentData = data;
        LevelCount.text = string.Format("等级达到{0}级", data.Condition);
        CurrentLevel.text = string.Format("当前等级{0}级", Client.Scenes.GameScene.Game.User.Level);

        ChangeReceiveStatus(data.State);

        Id = data.Id;

        // ItemId is split on semicolons. For "1001;5", item 1001's info chooses the icon, and both
        // 1001 and 5 are passed to LevelInvestmentItems[0]. Any later pairs are ignored.
        var items = data.ItemId.Split(';');

        var itemInfo = Globals.GetItemInfo(int.Parse(items[0]));

        int image = itemInfo.Image;
        // Items with the Experience effect use the fixed image index 120 instead of their own
        // Image.
        if (itemInfo.Effect == ItemEffect.Experience)
            image = 120;

        LevelInvestmentItems[0].SetData(library.CreateImage(image, ImageType.Image).Image, int.Parse(items[0]), int.Parse(items[1]));

    }

    void ReceiveBtnClick()
    {
        // Only the stored Id is sent; this click does not change the button or label locally.
        CEnvir.Enqueue(new GetInvestmentInfoId { Id = Id });
    }

    /// <summary>
    /// Maps the state code to the button and label. 0 enables claiming. 1, 2 and 3 disable it, with
    /// labels for claimed, not claimable and not activated. Any other value leaves both unchanged.
    /// </summary>
    void ChangeReceiveStatus(int state)
    {
        if (state == 0)
        {
            ReceiveBtn.enabled = true;
            ReceiveStatus.text = "领取";
        }
        else if (state == 1)
        {
            ReceiveBtn.enabled = false;
            ReceiveStatus.text = "已领取";
        }
        else if (state == 2)
        {
            ReceiveBtn.enabled = false;
            ReceiveStatus.text = "不可领取";
        }
        else if (state == 3)
        {
            ReceiveBtn.enabled = false;
            ReceiveStatus.text = "未开通";
        }

    }
}
