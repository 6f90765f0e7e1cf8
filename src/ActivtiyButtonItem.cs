/*
 * One activity tab. SetData labels it and wires a click that works through the shared
 * DailyActivity panel: it dims every tab, shows this activity's details, highlights this tab,
 * hides this tab's tip marker and refreshes the top-bar tip.
 */
using UnityEngine.UI;
using UnityEngine;

public class ActivtiyButtonItem : MonoBehaviour
{
    public Button myButton;
    public Image myImage;
    public Text activityText;
    public Image btnTips;

    private void Awake()
    {
        btnTips.gameObject.SetActive(false);
    }

    public void SetData(ActivityData data)
    {
        activityText.text = data.Name;

        // The lambda captures data, so each tab shows the activity it was given. Every tab is
        // dimmed first, so that assigning liangSprite afterwards leaves only this tab highlighted.
        myButton.onClick.AddListener(() =>
        {
            Client.Scenes.GameScene.Game.DailyActivityBox.dailyActivity.SetActivityBtnImage();
            Client.Scenes.GameScene.Game.DailyActivityBox.dailyActivity.CreateDailyActivity(data);
            myImage.sprite = Client.Scenes.GameScene.Game.DailyActivityBox.dailyActivity.liangSprite;
            btnTips.gameObject.SetActive(false);
            Client.Scenes.GameScene.Game.DailyActivityBox.dailyActivity.ChangeTip();

        });

    }

}
