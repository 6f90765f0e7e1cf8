/*
 * Phone registration panel. GetVerification checks for an 11-character phone entry and asks the
 * WindowsSDKPanel singleton to send a code. The IsSendVerification property, which this class only
 * ever sets to false, swaps the send button for a countdown that Update advances through Timing.
 * CompleteRegistration checks every field, the password pattern and the agreement toggle before
 * passing the phone, password, code and the singleton's SessionID to PhoneRegistered_NewAccount.
 */
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;
using Client.Scenes;
using Client.Controls;
using System.Text.RegularExpressions;

public class Register : MonoBehaviour
{
    public InputField PhoneInputField;
    public InputField VerificationInputField;
    public InputField PwdInputField;
    public Button VerificationButton;
    public Text VerificationCountDown;
    public Button HidePwdButton;
    public Button RegisterButton;
    public Button ReturnButton;
    public Image phoneImage;
    public Image VerificationImage;
    public Image PwdImage;
    public Toggle AgreementToggle;
    public Button OpenUserAgreement;

    bool IsPwdShow;
    private bool _isSendVerification;
    void Awake()
    {
        HidePwdButton.onClick.AddListener(ChangePwd);
        VerificationButton.onClick.AddListener(GetVerification);
        RegisterButton.onClick.AddListener(CompleteRegistration);
        ReturnButton.onClick.AddListener(ReturnLogin);

        // Opens the user agreement page through Application.OpenURL.
        OpenUserAgreement.onClick.AddListener(() => { Application.OpenURL("https://agreement.example/"); });

    }

    /// <summary>
    /// Back hides this panel and shows the Login panel of the active LoginScene's LoginView.
    /// </summary>
    void ReturnLogin()
    {
        this.gameObject.SetActive(false);
        var login = DXControl.ActiveScene as LoginScene;
        login.LoginView.Login.gameObject.SetActive(true);
    }

    /// <summary>
    /// Placeholders hide while their field is focused or non-empty. Timing then runs every frame to
    /// drive the verification countdown.
    /// </summary>
    void Update()
    {
        if (PhoneInputField.isFocused)
        {
            phoneImage.gameObject.SetActive(false);
        }
        else if (PhoneInputField.text != string.Empty)
        {
            phoneImage.gameObject.SetActive(false);
        }
        else
        {
            phoneImage.gameObject.SetActive(true);
        }

        if (VerificationInputField.isFocused)
        {
            VerificationImage.gameObject.SetActive(false);
        }
        else if (VerificationInputField.text != string.Empty)
        {
            VerificationImage.gameObject.SetActive(false);
        }
        else
        {
            VerificationImage.gameObject.SetActive(true);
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

        Timing();
    }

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

    void GetVerification()
    {
        if (string.IsNullOrEmpty(PhoneInputField.text))
        {
            DXMessageBox.Show("手机号不能为空！");
            return;
        }

        // Only the length is checked here, not whether the characters are digits.
        if (PhoneInputField.text.Length != 11)
        {
            DXMessageBox.Show("手机号错误！");
            return;
        }

        // The countdown is not started here; this method only calls the singleton.
        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.PhoneRegistered_SendCode(PhoneInputField.text);
    }

    /// <summary>
    /// The setter acts only on a real change, so setting the same value again does not restart the
    /// countdown. Turning it on resets the countdown to 60 and shows the countdown text in place of
    /// the send button. Turning it off restores the button.
    /// </summary>
    public bool IsSendVerification
    {
        get
        {
            return _isSendVerification;
        }
        set
        {
            if (_isSendVerification == value) return;
            _isSendVerification = value;
            if (_isSendVerification)
            {
                secound = 60;
                VerificationButton.gameObject.SetActive(false);
                VerificationCountDown.gameObject.SetActive(true);
            }
            else
            {

                VerificationButton.gameObject.SetActive(true);
                VerificationCountDown.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// nextTime is an absolute Time.time deadline and secound is the seconds left. nextTime is not
    /// reset when a countdown starts, so if the old deadline has already passed, the first tick
    /// happens on the next frame.
    /// </summary>
    float nextTime = 1;
    float secound = 60;
    /// <summary>
    /// Example starting at 60: the first tick shows (59). After the tick that shows (0), the next
    /// frame sets IsSendVerification to false and brings the button back. The text is not written
    /// until the first tick.
    /// </summary>
    void Timing()
    {
        if (IsSendVerification == true)
        {
            // Checking before ticking clears the flag on the frame after secound reaches zero
            // rather than on that same frame.
            if (secound <= 0)
            {
                IsSendVerification = false;
                return;
            }

            if (Time.time >= nextTime)
            {
                secound--;
                nextTime = Time.time + 1;
                VerificationCountDown.text = string.Format("({0})", secound);
            }
        }
    }

    void CompleteRegistration()
    {
        if (string.IsNullOrEmpty(PhoneInputField.text))
        {
            DXMessageBox.Show("手机号不能为空！");
            return;
        }
        if (string.IsNullOrEmpty(VerificationInputField.text))
        {
            DXMessageBox.Show("验证码不能为空！");
            return;
        }
        if (string.IsNullOrEmpty(PwdInputField.text))
        {
            DXMessageBox.Show("密码不能为空！");
            return;
        }

        // The password must be 6 to 15 ASCII letters or digits. For example, "abc123" passes,
        // while "abc12" (five characters) and "abc_123" (underscore) fail.
        if (Regex.IsMatch(PwdInputField.text, @"^[a-zA-Z0-9]{6,15}$") == false)
        {
            DXMessageBox.Show("密码长度不规范！");
            return;
        }
        // The agreement toggle is checked last, so field errors are reported before consent
        // errors.
        if (AgreementToggle.isOn == false)
        {
            DXMessageBox.Show("不同意用户协议无法注册哦！");
            return;
        }


        MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.PhoneRegistered_NewAccount(PhoneInputField.text,
            PwdInputField.text, VerificationInputField.text, MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.SessionID);
    }
}
