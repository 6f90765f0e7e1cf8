/*
 * One button per dungeon. SetData labels it with FBname and clears earlier listeners so a reused
 * button keeps a single handler, and a click shows that dungeon in the panel's detail area.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;

//副本内容选择按钮
public class DungeonButtonItem : MonoBehaviour
{
    //副本选择按钮
    public Button myButton;
    //活动名称
    public Text activityText;

    public void SetData(DungeonData data)
    {
        activityText.text = data.FBname;
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(() =>
        {
            GameScene.Game.DungeonBox.dungeon.CreateDailyActivity(data);
        });
    }

}
