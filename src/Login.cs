/*
 * Account login panel inside the active LoginScene's LoginView. Awake calls ReadJson on the
 * WindowsSDKPanel singleton and wires the buttons. Sign-in and guest login call into that
 * singleton, while register, forgot-password and close switch which panel of the scene is visible.
 * Each enable rebuilds the account dropdown from the singleton's accountList and prefills the
 * first saved name and password. Choosing a dropdown entry copies that account into the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Controls;
using Client.Scenes;
using SingleInstance;
using Client.Envir;
using Client.Scenes.Views;

public class Login : MonoBehaviour
{
    public InputField LoginInputField;
    public InputField PwdInputField;
    public Image LoginImage;
    public Image PwdImage;
    public Button HidePwdButton;
    public Button RegisterLoginButton;
    public Button ForgetPwdButton;
    public Button LoginButton;
    public Button TouristButton;
    public Button CloseButton;
    bool IsPwdShow;
    public Dropdown DropdownLogin;
    void Awake()
    {
        // ReadJson runs in Awake, which Unity calls before the first OnEnable, so whatever it sets
        // up is in place before OnEnable first reads accountList.
        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.ReadJson();
        HidePwdButton.onClick.AddListener(ChangePwd);

        // Opening registration clears its phone, code and password fields so that earlier input
        // does not carry over.
        RegisterLoginButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
            var loginScene = DXControl.ActiveScene as LoginScene;

            loginScene.LoginView.Register.gameObject.SetActive(true);
            loginScene.LoginView.Register.PhoneInputField.text = string.Empty;
            loginScene.LoginView.Register.VerificationInputField.text = string.Empty;
            loginScene.LoginView.Register.PwdInputField.text = string.Empty;
        });

        ForgetPwdButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
            var loginScene = DXControl.ActiveScene as LoginScene;
            loginScene.LoginView.ResetPassword.gameObject.SetActive(true);
            loginScene.LoginView.ResetPassword.ShowConfirmAccountView();
        });

        LoginButton.onClick.AddListener(Signin);

        
        TouristButton.onClick.AddListener(TouristLogin);
        DropdownLogin.onValueChanged.AddListener(DropdownChange);

        // Closing returns to the SDKLogin screen and hides the whole LoginView, not just this
        // panel.
        CloseButton.onClick.AddListener(() =>
        {
            var loginScene = DXControl.ActiveScene as LoginScene;
            loginScene.SDKLogin.gameObject.SetActive(true);
            loginScene.LoginView.gameObject.SetActive(false);

        });

    }

    void OnEnable()
    {
        // Options are rebuilt on every enable. If accountList or its account list is null, the
        // null-conditional Count makes the loop condition false, so the dropdown stays empty.
        DropdownLogin.ClearOptions();
        for (int i = 0; i < MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList?.account?.Count; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData();
            data.text = MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList.account[i].UserName;
            DropdownLogin.options.Add(data);
        }

        // With at least one saved account, the fields start on entry 0, which matches the
        // dropdown's first option.
        if (MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList?.account?.Count > 0)
        {
            LoginInputField.text = MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList.account[0].UserName;
            PwdInputField.text = MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList.account[0].PassWord;
        }
    }

    void DropdownChange(int index)
    {
        // The index is checked against the list, so an option past its end leaves the fields
        // untouched. A null list also fails the comparison.
        if (MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList?.account?.Count > index)
        {
            LoginInputField.text = MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList.account[index].UserName;
            PwdInputField.text = MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.accountList.account[index].PassWord;
        }
    }

    /// <summary>
    /// Each placeholder shows only while its field is unfocused and empty, and this is rechecked
    /// every frame.
    /// </summary>
    void Update()
    {
        if (LoginInputField.isFocused)
        {
            LoginImage.gameObject.SetActive(false);
        }
        else if (LoginInputField.text != string.Empty)
        {
            LoginImage.gameObject.SetActive(false);
        }
        else
        {
            LoginImage.gameObject.SetActive(true);
        }

        if (PwdInputField.isFocused)
        {
            PwdImage.gameObject.SetActive(false);
        }
        else if (PwdInputField.text != string.Empty)
        {
            PwdImage.gameObject.SetActive(false);
        }
        else
        {
            PwdImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles between showing and masking the password. It swaps the eye sprite loaded from
    /// Resources and changes the content type, and ForceLabelUpdate redraws the text so the change
    /// appears at once.
    /// </summary>
    void ChangePwd()
    {
        if (IsPwdShow == false)
        {
            HidePwdButton.GetComponent<Image>().sprite = Resources.Load("UI/LoginView/Login/ShowPwd", typeof(Sprite)) as Sprite;

            PwdInputField.contentType = InputField.ContentType.Standard;
            IsPwdShow = true;
        }
        else
        {
            HidePwdButton.GetComponent<Image>().sprite = Resources.Load("UI/LoginView/Login/HidePwd", typeof(Sprite)) as Sprite;
            PwdInputField.contentType = InputField.ContentType.Password;
            IsPwdShow = false;
        }
        PwdInputField.ForceLabelUpdate();
    }

    void Signin()
    {
        // The field texts go to the singleton as typed; this panel makes no checks on them.
        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.Login(LoginInputField.text, PwdInputField.text);
    }

    void TouristLogin()
    {
        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.TemporaryAccount();
    }
}
