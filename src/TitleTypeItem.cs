/*
 * Acts as one title-type header in the title panel's left column, paired with the TitleContentItem
 * that lists that type's titles. SetData labels the header and wires its click. BtnClick works
 * like an accordion: it hides every other content list and toggles its own. It then shows fame or
 * VIP level for those two categories and has UITitle resize the column.
 */
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;

public class TitleTypeItem : MonoBehaviour
{
    public Text nameText;
    public Button myBtn;
    public TitleContentItem contentItem;
    public void SetData(int type, TitleContentItem item)
    {
        if (__Hotfix0_SetData != null)
        {
            __Hotfix0_SetData.__Gen_Delegate_Imp103(this, type, item);
            return;
        }
        nameText.text = SingleInstance<Helpers>.instance.GetTitleTypeString(type);
        contentItem = item;
        // Removing the listener before adding it keeps a single handler even when SetData runs
        // again on a reused item.
        myBtn.onClick.RemoveListener(BtnClick);
        myBtn.onClick.AddListener(BtnClick);
    }
    private static XLua.DelegateBridge __Hotfix0_SetData;

    public void BtnClick()
    {
        if (__Hotfix0_BtnClick != null)
        {
            __Hotfix0_BtnClick.__Gen_Delegate_Imp16(this);
            return;
        }
        for (int i = 0; i < GameScene.Game.UITitleBox.uITitle.titleContents.Count; i++)
        {
            if (GameScene.Game.UITitleBox.uITitle.titleContents[i] != contentItem)
            {
                GameScene.Game.UITitleBox.uITitle.titleContents[i].gameObject.SetActive(false);
            }
        }
        contentItem.gameObject.SetActive(!contentItem.gameObject.activeSelf);
        GameScene.Game.UITitleBox.uITitle.ReputationOrVIPLevelText.gameObject.SetActive(true);
        string typeName = nameText.text;
        // The match is on the label text from GetTitleTypeString, so these cases depend on it
        // returning exactly these strings.
        switch (typeName)
        {
            case "声望称号":
                GameScene.Game.UITitleBox.uITitle.ReputationOrVIPLevelText.text = $"当前声望为：{GameScene.Game.User.Fame}";
                break;
            case "VIP称号":
                GameScene.Game.UITitleBox.uITitle.ReputationOrVIPLevelText.text = $"当前VIP为：{GameScene.Game.User.VipLevel}";
                break;
            default:
                GameScene.Game.UITitleBox.uITitle.ReputationOrVIPLevelText.gameObject.SetActive(false);
                break;
        }
        // Runs after the toggle so that ChangeLeftContent reads the item's new active state.
        GameScene.Game.UITitleBox.uITitle.ChangeLeftContent(contentItem);
    }
    private static XLua.DelegateBridge __Hotfix0_BtnClick;

    public TitleTypeItem()
    {
        if (_c__Hotfix0_ctor != null)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp16(this);
        }
    }
    private static XLua.DelegateBridge _c__Hotfix0_ctor;
}
