/*
 * One selectable title button: SetData binds a title and shows its name, and a click marks that
 * title as chosen in the shared title manager and asks the title window to refresh.
 */
using static Client.Scenes.GameScene;
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;

public class TitleChoiseItem : MonoBehaviour
{
    public Image myImage;
    public Text nameText;
    public Button myBtn;

    TitleData titleData;

    public void SetData(TitleData data)
    {
        titleData = data;

        nameText.text = data.Name;
        // Removing before adding keeps a reused item at a single listener.
        myBtn.onClick.RemoveListener(BtnClick);
        myBtn.onClick.AddListener(BtnClick);
    }

    public void BtnClick()
    {
        SingleInstance<TitleDataManager>.instance.choiseTitle = titleData;
        Game.UITitleBox.uITitle.ChangeChoiseTitle();
    }
}
