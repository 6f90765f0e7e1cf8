/*
 * Implements a tab button for one dungeon type. SetData sets the label from Helpers and stores the
 * type and the content panel paired with it. A click passes that panel to the dungeon view and
 * shows only that panel. It also swaps the tab sprites and builds the daily activity from the
 * first dungeon entry for the type.
 */
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;
using static Client.Scenes.GameScene;
using SingleInstance;
using Client.Envir;
using Library;

public class DungeonTypeItem : MonoBehaviour
{
    public Text nameText;
    public Button myBtn;
    private DungeonContentItem contentItem;

    private int Type;

    private void Awake()
    {
        ///// 绑定按钮事件
        myBtn.onClick.AddListener(myBtnOnClick);
    }

    public void SetData(int _type, DungeonContentItem _contentItem)
    {
        nameText.text = Helpers.instance.GetDungeonTypeString(_type);
        contentItem = _contentItem;
        Type = _type;
    }

    void myBtnOnClick()
    {
        Game.DungeonBox.dungeon.ChangeLeftContent(contentItem);
        // The loop treats DungeonTypeItems[i] as the tab for DungeonContentItem[i], so both lists
        // must have the same length and order.
        for (int i = 0; i < Game.DungeonBox.dungeon.DungeonContentItem.Count; i++)
        {
            if (Game.DungeonBox.dungeon.DungeonContentItem[i] != contentItem)
            {
                Game.DungeonBox.dungeon.DungeonContentItem[i].gameObject.SetActive(false);
                // Tabs whose panel is not the stored one get anSptite, and the matching tab gets
                // liangSprite.
                Game.DungeonBox.dungeon.DungeonTypeItems[i].GetComponent<Image>().sprite = Game.OnlineRewardsBox.WelfareActivities.anSptite;
            }
            else
            {
                Game.DungeonBox.dungeon.DungeonContentItem[i].gameObject.SetActive(true);
                Game.DungeonBox.dungeon.DungeonTypeItems[i].GetComponent<Image>().sprite = Game.OnlineRewardsBox.WelfareActivities.liangSprite;
                // Only the matching tab builds an activity, from entry 0 of DungeonData for the
                // Type stored by SetData.
                Client.Scenes.GameScene.Game.DungeonBox.dungeon.CreateDailyActivity(SingleInstance.SingleInstance<DungeonManager>.instance.DungeonData[Type][0]);
            }
        }
    }
}
