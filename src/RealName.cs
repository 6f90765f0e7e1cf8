/*
 * Real-name verification panel. Submit requires both the name and the ID number, shows a message
 * box if either is empty, and otherwise forwards them to the WindowsSDKPanel singleton. Close
 * hides every LoginView sub-panel and shows SDKLogin again.
 */
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;
using Client.Controls;
using Client.Scenes;

public class RealName : MonoBehaviour
{
    public InputField UserNameInputField;
    public InputField IdInputField;
    public Image UserNameImage;
    public Image IdImage;
    public Button SubmitButton;
    public Button CloseButton;
    void Awake()
    {
        SubmitButton.onClick.AddListener(Submit);
        CloseButton.onClick.AddListener(Close);
    }

    void Update()
    {
        // Each placeholder hides while its field is focused or holds text, checked every frame.
        if (UserNameInputField.isFocused)
        {
            UserNameImage.gameObject.SetActive(false);
        }
        else if (UserNameInputField.text != string.Empty)
        {
            UserNameImage.gameObject.SetActive(false);
        }
        else
        {
            UserNameImage.gameObject.SetActive(true);
        }

        if (IdInputField.isFocused)
        {
            IdImage.gameObject.SetActive(false);
        }
        else if (IdInputField.text != string.Empty)
        {
            IdImage.gameObject.SetActive(false);
        }
        else
        {
            IdImage.gameObject.SetActive(true);
        }
    }

    void Submit()
    {
        if (string.IsNullOrEmpty(UserNameInputField.text) || string.IsNullOrEmpty(IdInputField.text))
        {
            DXMessageBox.Show("姓名或身份证号不能为空！");
            return;
        }

        // The ID text is passed first and the name second.
        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.RealNameAuthentication(IdInputField.text, UserNameInputField.text);
    }

    void Close()
    {
        // ResetPanel hides this panel along with the other sub-panels, so no separate deactivation
        // is needed.
        var loginScene = DXControl.ActiveScene as LoginScene;
        loginScene.LoginView.ResetPanel();
        loginScene.SDKLogin.gameObject.SetActive(true);
    }
}
