/*
 * Shows the level-investment panel: a buy button with a price icon and amount, and one row per
 * investment tier. LevelInvestmentManager.Init fills the shared data list and then calls
 * LevelInvestmentInit, which sizes the rows, shows or hides the buy controls, reads the price from
 * the matching activity record, and passes each tier to its row. The buy button sends a
 * GetInvestment packet for the type chosen there. Update drops any item that a LevelInvestmentItem
 * put on the cursor as soon as a new touch begins.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using Library.Network.ClientPackets;
using Client.Envir;
using Library;
using Client.Scenes.Views;
using Client.Scenes;
using Library.SystemModels;
using SingleInstance;

public class LevelInvestment : MonoBehaviour
{
    public Button BuyButton;
    public RawImage BullionRawImage;
    public Text BullionNum;

    public List<LevelInvestmentNode> LevelInvestmentNodes = new List<LevelInvestmentNode>();

    private MirLibrary library;
    /// <summary>
    /// Activity type that the buy button sends; it stays 0 until LevelInvestmentInit finds a
    /// matching activity record.
    /// </summary>
    private int type = 0;

    [HideInInspector]
    public bool IsGetInvestment = false;

    void Awake()
    {
        BuyButton.onClick.AddListener(ButClick);
        CEnvir.LibraryList.TryGetValue(LibraryFile.ProgramUseItems, out library);
    }

    public void LevelInvestmentInit()
    {
        // The loop at the end indexes LevelInvestmentNodes up to this count, so it relies on this
        // call leaving at least that many nodes.
        Helpers.Constitute(ref LevelInvestmentNodes, LevelInvestmentManager.instance.levelInvestmentDatas.Count);
        if (!IsGetInvestment)
        {
            BuyButton.gameObject.SetActive(true);
            BullionRawImage.gameObject.SetActive(true);
            BullionNum.gameObject.SetActive(true);

            // With no tiers, info is null and the buy controls are shown but keep their previous
            // icon and amount.
            var info = LevelInvestmentManager.instance.levelInvestmentDatas.Count == 0 ? null : Globals.itemActivyInfosList.FirstOrDefault(a => a.Type == LevelInvestmentManager.instance.levelInvestmentDatas[0].Type);
            if (info != null)
            {
                type = info.Type;
                // Condition is read as "itemIndex,amount": "7,300" shows item 7's icon and the
                // text 300.
                var strs = info.Condition.Split(',');
                ItemInfo itemInfo = Globals.GetItemInfo(int.Parse(strs[0]));
                BullionRawImage.texture = library.CreateImage(itemInfo.Image, ImageType.Image).Image;
                BullionNum.text = strs[1].ToString();
            }
        }
        else
        {
            BuyButton.gameObject.SetActive(false);
            BullionRawImage.gameObject.SetActive(false);
            BullionNum.gameObject.SetActive(false);
        }

        // The scroll content height follows the row count at 60 units per row plus 20, so 5 rows
        // give 320.
        GameScene.Game.OnlineRewardsBox.WelfareActivities.LevelInvestmentContent.sizeDelta = new Vector2(GameScene.Game.OnlineRewardsBox.WelfareActivities.LevelInvestmentContent.sizeDelta.x, LevelInvestmentNodes.Count * 60 + 20 );

        for (int i = 0; i < LevelInvestmentManager.instance.levelInvestmentDatas.Count; i++)
        {
            LevelInvestmentNodes[i].SetData(LevelInvestmentManager.instance.levelInvestmentDatas[i]);
        }
    }

    private void ButClick()
    {
        CEnvir.Enqueue(new GetInvestment { Type = type });
    }

    private void Update()
    {
        // Only the first touch counts, and only when it begins, so a held item is cleared on the
        // next tap anywhere.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (GameScene.Game.MouseItem != null)
                {
                    GameScene.Game.MouseItem = null;
                }
            }
        }
    }
}
