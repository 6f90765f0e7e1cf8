/*
 * Drives a four-step password recovery panel on the login screen: enter an account, verify a phone
 * code, enter a new password twice, then a completion screen. The Show*View methods restyle the
 * same two input fields and set Stage. NextStage checks the input for the current Stage, then
 * either calls WindowsSDKPanel or moves on. The phone number stored when a code is requested is
 * kept for the final password change, and Update drives the resend countdown every frame.
 */
using Client.Controls;
using Client.Networks;
using Client.Scenes;
using DG.Tweening;
using ILRuntime.Runtime;
using Malee;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResetPassword : MonoBehaviour
{
    public InputField AccountInputField;
    public InputField VerificationInputField;

    /// <summary>
    /// Current step, 1 to 4, set only by the Show*View methods. NextStage switches on it, and any
    /// other value, including the initial 0 before ShowConfirmAccountView runs, makes the Next
    /// button do nothing.
    /// </summary>
    [HideInInspector]
    private int Stage { get; set; }

    /// <summary>
    /// Expected verification code. Step 2 passes only when the typed code equals it exactly, and
    /// ShowConfirmAccountView clears it to empty.
    /// </summary>
    [HideInInspector]
    public string VerificationCodes { get; set; }

    /// <summary>
    /// Phone number stored when a code is requested and later sent with the new password in step 3.
    /// It is emptied on step 1, so a code must be requested after that for step 3 to send a number.
    /// </summary>
    private string phone { get; set; }

    /// <summary>
    /// Step indicators: stageone is never changed here, while steps 2 to 4 switch their own image
    /// from yuan2 to yuan1 as each step is reached.
    /// </summary>
    public Image stageone;

    public Image stagetwo;

    public Image stagethree;

    public Image stagefour;

    public Image AccountImage;
    public Image NextImage;
    public Image VerificationImage;

    public Button NextButton;
    public Button ReturnButton;
    public Button VerificationButton;

    public Text CountDownText;

    /// <summary>
    /// Listeners are added once per component lifetime, so the three buttons keep these handlers
    /// across every pass through the steps.
    /// </summary>
    void Awake()
    {
        NextButton.onClick.AddListener(NextStage);
        ReturnButton.onClick.AddListener(ReturnStage);
        VerificationButton.onClick.AddListener(VerificationCode);
    }

    /// <summary>
    /// 请求验证码
    /// </summary>
    private void VerificationCode()
    {
        // Only emptiness and an exact length of 11 characters are checked, not digits. On failure
        // nothing is sent and phone keeps its old value.
        if (string.IsNullOrEmpty(this.AccountInputField.text))
        {
            DXMessageBox.Show("手机号不能为空！", "提示",
                DialogAction.None);
            return;
        }
        if (this.AccountInputField.text.Length != 11)
        {
            DXMessageBox.Show("手机号错误！", "提示",
                DialogAction.None);
            return;
        }
        // Storing phone before the request means this number is kept for step 3 whatever the
        // request's outcome.
        phone = AccountInputField.text;
        WindowsSDKPanel.instance.PhoneRetrievalPassword_SendCode(this.AccountInputField.text);
    }

    private bool _isSendVerification = false;
    /// <summary>
    /// Switches between the Verification button and the countdown text. The early return keeps a
    /// repeated assignment of true from restarting the 60-second count.
    /// </summary>
    public bool IsSendVerification
    {
        get { return _isSendVerification; }
        set
        {
            if (_isSendVerification == value) return;
            _isSendVerification = value;
            if (_isSendVerification)
            {
                // Resetting to 60 here is what restarts the countdown. nextTime is not reset, so
                // the first tick may fall on the very next frame.
                secound = 60;
                VerificationButton.gameObject.SetActive(false);
                CountDownText.gameObject.SetActive(true);
            }
            else
            {
                VerificationButton.gameObject.SetActive(true);
                CountDownText.gameObject.SetActive(false);
            }
        }
    }

    private float nextTime = 1.0f;
    private float secound = 60;
    /// <summary>
    /// 计时调用方法
    /// </summary>
    private void Timing()
    {
        // Called from Update each frame and counts down one per second while a code is pending.
        // With secound at 60 and Time.time past nextTime, it drops to 59, nextTime becomes now
        // plus one second and the text shows 59. Once it reaches 0, the next call clears
        // IsSendVerification, which brings back the Verification button.
        if (IsSendVerification)
        {
            if (secound <= 0)
            {
                IsSendVerification = false;
                return;
            }
            if (UnityEngine.Time.time >= nextTime)
            {
                secound--;
                nextTime = UnityEngine.Time.time + 1f;
                CountDownText.text = string.Format("({0})秒后可重新发送", secound);
            }
        }
    }

    private void ReturnStage()
    {
        // Relies on the active scene being a LoginScene; resets its login view and shows the login
        // panel.
        LoginScene login = DXControl.ActiveScene as LoginScene;
        login.LoginView.ResetPanel();
        login.LoginView.Login.gameObject.SetActive(true);

    }

    void Update()
    {
        // The placeholder image for each field is shown only when the field is neither focused nor
        // holding text.
        if (AccountInputField.isFocused)
        {
            AccountImage.gameObject.SetActive(false);
        }
        else
        if (AccountInputField.text != string.Empty)
        {
            AccountImage.gameObject.SetActive(false);
        }
        else
        {
            AccountImage.gameObject.SetActive(true);
        }

        if (VerificationInputField.isFocused)
        {
            VerificationImage.gameObject.SetActive(false);
        }
        else
        if (VerificationInputField.text != string.Empty)
        {
            VerificationImage.gameObject.SetActive(false);
        }
        else
        {
            VerificationImage.gameObject.SetActive(true);
        }

        Timing();
    }

    /// <summary>
    /// 第一步输入账号界面
    /// </summary>
    public void ShowConfirmAccountView()
    {
        // Step 1 puts indicators two to four back to yuan2, undoing the progress shown by the
        // later steps.
        stagetwo.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan2", typeof(Sprite)) as Sprite;
        stagethree.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan2", typeof(Sprite)) as Sprite;
        stagefour.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan2", typeof(Sprite)) as Sprite;

        AccountInputField.transform.parent.gameObject.SetActive(true);
        AccountImage.sprite = Resources.Load("UI/LoginView/ForgotPassword/tip1", typeof(Sprite)) as Sprite;
        AccountImage.SetNativeSize();
        AccountImage.transform.localPosition = new Vector3(-193, 0);

        NextImage.sprite = Resources.Load("UI/LoginView/ForgotPassword/nextlabel", typeof(Sprite)) as Sprite;

        VerificationInputField.transform.parent.gameObject.SetActive(false);
        NextButton.transform.localPosition = new Vector3(0, -51);

        // Clearing IsSendVerification may show the Verification button through the setter, so both
        // controls are hidden right after. This leaves neither the button nor the countdown
        // visible on this step.
        IsSendVerification = false;
        VerificationButton.gameObject.SetActive(false);
        CountDownText.gameObject.SetActive(false);
        //输入框清空
        AccountInputField.text = "";
        // Step 3 switches both fields to Password, so each view sets the content type back, and
        // ForceLabelUpdate refreshes the shown text.
        AccountInputField.contentType = InputField.ContentType.Standard;
        AccountInputField.ForceLabelUpdate();
        VerificationInputField.text = "";
        VerificationInputField.contentType = InputField.ContentType.Standard;
        VerificationInputField.ForceLabelUpdate();

        this.Stage = 1;
        //重置验证码与手机号
        VerificationCodes = string.Empty;
        phone = string.Empty;
    }

    /// <summary>
    /// 第二步安全验证界面
    /// </summary>
    public void ShowSecurityVerificationView()
    {
        // Step 2 reuses the account field for the phone number, reveals the code field and moves
        // Next down to -120 to make room under it.
        stagetwo.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan1", typeof(Sprite)) as Sprite;

        AccountImage.sprite = Resources.Load("UI/LoginView/Register/phone", typeof(Sprite)) as Sprite;
        AccountImage.SetNativeSize();

        VerificationInputField.transform.parent.gameObject.SetActive(true);
        VerificationImage.sprite = Resources.Load("UI/LoginView/Register/Verification", typeof(Sprite)) as Sprite;
        VerificationImage.SetNativeSize();
        NextButton.transform.localPosition = new Vector3(0, -120);
        VerificationButton.gameObject.SetActive(true);
        //输入框清空
        AccountInputField.text = "";
        AccountInputField.contentType = InputField.ContentType.Standard;
        AccountInputField.ForceLabelUpdate();
        VerificationInputField.text = "";
        VerificationInputField.contentType = InputField.ContentType.Standard;
        VerificationInputField.ForceLabelUpdate();
        this.Stage = 2;
    }
    /// <summary>
    /// 第三部重置密码界面
    /// </summary>
    public void ShowResetPasswordView()
    {
        // Step 3 reuses both fields for the new password and its repeat. The AccountImage position
        // moves from -193 to -175 to fit the new hint.
        stagethree.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan1", typeof(Sprite)) as Sprite;

        AccountImage.sprite = Resources.Load("UI/LoginView/ForgotPassword/NewPwd", typeof(Sprite)) as Sprite;
        AccountImage.SetNativeSize();

        VerificationImage.sprite = Resources.Load("UI/LoginView/ForgotPassword/againNewPwd", typeof(Sprite)) as Sprite;
        VerificationImage.SetNativeSize();

        AccountImage.transform.localPosition = new Vector3(-175, 0);


        VerificationButton.gameObject.SetActive(false);

        IsSendVerification = false;
        VerificationButton.gameObject.SetActive(false);
        CountDownText.gameObject.SetActive(false);
        //输入框清空
        AccountInputField.text = "";
        // Password content type masks both entries. NextStage still reads and compares them as
        // plain text.
        AccountInputField.contentType = InputField.ContentType.Password;
        AccountInputField.ForceLabelUpdate();
        VerificationInputField.text = "";
        VerificationInputField.contentType = InputField.ContentType.Password;
        VerificationInputField.ForceLabelUpdate();
        this.Stage = 3;
    }
    /// <summary>
    /// 第四部密码修改完成界面
    /// </summary>
    public void ShowCompleteView()
    {
        // Hides both inputs and relabels Next as complete, so step 4 shows only the completion
        // label on the Next button.
        stagefour.sprite = Resources.Load("UI/LoginView/ForgotPassword/yuan1", typeof(Sprite)) as Sprite;

        AccountInputField.transform.parent.gameObject.SetActive(false);
        NextImage.sprite = Resources.Load("UI/LoginView/ForgotPassword/completelabel", typeof(Sprite)) as Sprite;
        NextImage.SetNativeSize();

        VerificationInputField.transform.parent.gameObject.SetActive(false);
        NextButton.transform.localPosition = new Vector3(0, -51);
        //输入框清空
        AccountInputField.text = "";
        AccountInputField.contentType = InputField.ContentType.Standard;
        AccountInputField.ForceLabelUpdate();
        VerificationInputField.text = "";
        VerificationInputField.contentType = InputField.ContentType.Standard;
        VerificationInputField.ForceLabelUpdate();
        this.Stage = 4;
    }

    /// <summary>
    /// 步骤推进
    /// </summary>
    private void NextStage()
    {
        // Cases 1 and 3 only send a request and leave Stage unchanged; the view moves on only when
        // ShowSecurityVerificationView or ShowCompleteView is called. Case 2 is checked locally
        // and advances at once.
        switch (this.Stage)
        {
            //当前为输入账号界面
            case 1:
                if (string.IsNullOrEmpty(this.AccountInputField.text))
                {
                    DXMessageBox.Show("账号不能为空！", "提示",
                        DialogAction.None);
                    return;
                }
                // Sends the account text as typed; nothing besides emptiness is checked at this
                // step.
                WindowsSDKPanel.instance.ConfirmAccount(this.AccountInputField.text);
                break;
            //当前为验证码验证界面
            case 2:
                if (string.IsNullOrEmpty(this.AccountInputField.text))
                {
                    DXMessageBox.Show("账号不能为空！", "提示",
                        DialogAction.None);
                    return;
                }
                if (string.IsNullOrEmpty(this.VerificationInputField.text))
                {
                    DXMessageBox.Show("验证码不能为空！", "提示",
                        DialogAction.None);
                    return;
                }
                // Plain string comparison. If VerificationCodes is still empty, no typed code
                // matches, since empty input is rejected just above.
                if (VerificationCodes != this.VerificationInputField.text)
                {
                    DXMessageBox.Show("验证码错误！", "提示",
                        DialogAction.None);
                    return;
                }
                ShowResetPasswordView();
                break;
            //当前为重置密码界面
            case 3:
                if (string.IsNullOrEmpty(AccountInputField.text))
                {
                    DXMessageBox.Show("密码不能为空！", "提示",
                        DialogAction.None);
                    return;
                }
                if (string.IsNullOrEmpty(this.VerificationInputField.text))
                {
                    DXMessageBox.Show("密码不能为空！", "提示",
                        DialogAction.None);
                    return;
                }
                if (AccountInputField.text != VerificationInputField.text)
                {
                    DXMessageBox.Show("两次密码不一致！", "提示",
                        DialogAction.None);
                    return;
                }
                // Sends the phone saved by VerificationCode with the new password, not the account
                // typed in step 1.
                WindowsSDKPanel.instance.PhoneRetrievalPassword_ChangePassWord(phone, AccountInputField.text);
                break;
            //当前为密码修改完成界面
            case 4:
                // Hides this panel and shows the login panel, again relying on the active scene
                // being a LoginScene.
                this.gameObject.SetActive(false);
                LoginScene login = DXControl.ActiveScene as LoginScene;
                login.LoginView.Login.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
