/*
 * Recasts one equipment item. InitPanel fills the panel from a selectRecast packet: name, icon,
 * strengthen level, material and gold cost, and up to five attribute rows with socketed stones. It
 * also remembers the item's Slot and gridType. The recast button opens a yes/no message box whose
 * Yes sends ItemRecast for that remembered slot, so it acts on whatever item the last InitPanel
 * described.
 */
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRecost : MonoBehaviour
{

    #region Properties

    public Text nameText;
    public RawImage equipmentImage;
    public Text Stranglevel;                      //强化
    public RawImage costIcon;
    public Text costName;                         //消耗材料名
    public Text costNum;                          //消耗材料数量
    public Text goldCostNum;                              //消耗金币
    public Button RecostButton;

    /// <summary>
    /// 装备槽位
    /// </summary>
    public int Slot;
    /// <summary>
    /// 物品所属类型
    /// </summary>
    public GridType gridType;

    public List<RecostAttribute> recostAttributes = new List<RecostAttribute>();
    #endregion

    void Awake()
    {
        RecostButton.onClick.AddListener(RecostOnClick);
        // Five attribute rows are set up once; openTypeStr positions and stone slots both index
        // into them.
        Helpers.Constitute(ref recostAttributes, 5, false);
    }

    private void RecostOnClick()
    {
        var messageBox = Client.Envir.DXManager.InitObject<DXMessageBox>();
        messageBox.message = "是否重铸该装备，重铸后装备上已镶嵌的宝石将销毁!";
        messageBox.caption = "提示";
        messageBox.buttons = DXMessageBoxButtons.YesNo;
        messageBox.YesButton.Label.Text = "确定";
        // The Yes handler reads gridType and Slot when pressed, not when the box was opened.
        messageBox.YesButton.MouseClick += (o, e1) =>
            {
                CEnvir.Enqueue(new ItemRecast { GridType = gridType, Slot = Slot, OperationType = 1 });
            };
        messageBox.NoButton.Label.Text = "取消";
    }
    public void InitPanel(selectRecast select)
    {
        // Resetting first hides every row, so rows not covered by openTypeStr stay hidden; if the
        // item id is unknown the panel stays empty.
        ResetPanel();
        var item = Globals.GetItemInfo(select.InfoIndex);
        if (item != null)
        {
            Slot = select.Slot;
            gridType = select.Type;
            nameText.text = item.ItemName;
            equipmentImage.gameObject.SetActive(true);
            equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(item.Image, ImageType.Image).Image;
            Stranglevel.text = string.Format($"+{select.currentItem.strengthenLevel}");
            costIcon.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(select.FuImage, ImageType.Image).Image;
            costIcon.gameObject.SetActive(true);
            costName.text = select.FuName;
            costNum.text = string.Format($"{select.FuSum}/{select.useFuNum}");
            goldCostNum.text = select.recastGlod + "";

            // Each comma-separated position maps to the row with the same index. "AC,None,DC"
            // shows row 0 with the AC display name, hides row 1, shows row 2 and leaves rows 3 and
            // 4 hidden. Positions past the fifth are ignored.
            string[] OpenTypes = select.openTypeStr.Split(",");
            for (int i = 0; i < OpenTypes.Length; i++)
            {
                if (i < recostAttributes.Count)
                {
                    if (OpenTypes[i] == "None")
                    {
                        recostAttributes[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        recostAttributes[i].gameObject.SetActive(true);
                        recostAttributes[i].SetData(ReturnTypeName(OpenTypes[i]));
                    }
                }
            }


            // Stones only set the icon and value on the row matching their Slot and do not change
            // its visibility, so a stone on a "None" row stays hidden. Stones with unknown info or
            // a Slot past the last row are skipped.
            for (int i = 0; i < select.stoneItems.Count; i++)
            {
                var stoneItem = select.stoneItems[i];
                var info = Globals.GetItemInfo(stoneItem.InfoIndex);
                if (info != null)
                {
                    stoneItem.Info = info;
                    if (stoneItem.Slot < recostAttributes.Count)
                    {
                        recostAttributes[stoneItem.Slot].SetData(GameScene.Game.UIForgeBox.uiForge.library.CreateImage(info.Image, ImageType.Image).Image, stoneItem.AddStatValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps stat keys from openTypeStr to display names; any key not listed is returned unchanged
    /// and shown as-is.
    /// </summary>
    string ReturnTypeName(string Type)
    {
        switch (Type)
        {
            case "HEALTH":
                return "生命";
            case "MANA":
                return "魔法";
            case "AC":
                return "物理防御";
            case "MR":
                return "魔法防御";
            case "DC":
                return "破坏";
            case "MC":
                return "自然";
            case "SC":
                return "灵魂";
            case "ACCURACY":
                return "准确";
            case "AGILITY":
                return "敏捷";
            case "ATTACKSPEED":
                return "攻速";

            case "REFLECTDAMAGE":
                return "反伤";
        }

        return Type;
    }

    /// <summary>
    /// Clears the name, icon, level, gold and rows; the cost icon, name and count are left in place
    /// and replaced only by an InitPanel with a known item.
    /// </summary>
    public void ResetPanel()
    {
        nameText.text = "";
        equipmentImage.gameObject.SetActive(false);
        Stranglevel.text = "";
        goldCostNum.text = "";
        for (var i = 0; i < recostAttributes.Count; i++)
        {
            recostAttributes[i].gameObject.SetActive(false);
        }
    }
}
