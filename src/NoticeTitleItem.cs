/*
 * One title button on the notice board. Init shows it, sets its label and stores its notice. A
 * click highlights it and shows that notice through the login scene's Notice component.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeTitleItem : MonoBehaviour
{
    public Button TitleButton;
    public Text TitleText;

    public Image myImage;

    public NoticeData data
    {
        get { return m_data; }
    }

    private NoticeData m_data;
    public void Init(string _title, NoticeData data)
    {
        this.gameObject.SetActive(true);
        this.TitleText.text = _title;
        m_data = data;

        TitleButton.onClick.AddListener(ButtonOnClick);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    //定位当前选中的框子
    public void ButtonOnClick()
    {
        // Outside the login scene the click does nothing. Inside it, all buttons are dimmed first,
        // so only this one ends up highlighted.
        Client.Scenes.LoginScene loginScene = Client.Controls.DXControl.ActiveScene as Client.Scenes.LoginScene;
        if (loginScene == null)
            return;

        loginScene.NoticeBox.notice.ChangeBtnSprite();//初始化所有按钮颜色
        myImage.sprite = loginScene.NoticeBox.notice.liangSprite;
        loginScene.NoticeBox.notice.currentData = data;
        loginScene.NoticeBox.notice.ChoiceNotice();//把信息赋值到公告板
    }
}
