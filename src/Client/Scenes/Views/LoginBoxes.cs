// The login server's account forms (e-mail login, new account, password change) that LOGConnection answers.
using Client.Controls;
using Client.Envir;
using Client.Envir.LoginEnvir;
using C = Library.Network.ClientPackets;

namespace Client.Scenes.Views
{
    /// <summary>
    /// Every account form has an e-mail box. NewTextBox parents and names a box but leaves its
    /// placement to the form.
    /// </summary>
    public abstract class AccountForm : GameWindow
    {
        public DXTextBox EMailTextBox;

        protected DXTextBox NewTextBox(string boxName, bool password)
        {
            DXTextBox box = DXManager.InitObject<DXTextBox>();
            box.name = boxName;
            box.Parent = this;
            box.Password = password;
            return box;
        }

        protected override void Awake()
        {
            base.Awake();
            EMailTextBox = NewTextBox("EMailTextBox", false);
        }

        /// <summary>
        /// Reads the raw input field text, with no trimming.
        /// </summary>
        protected static string Text(DXTextBox box) => box.InputField.text;

        public virtual void Clear()
        {
            // Includes inactive children and empties every text box, passwords too. The attempt
            // flags are left as they are.
            foreach (DXTextBox box in GetComponentsInChildren<DXTextBox>(true)) box.InputField.text = string.Empty;
        }
    }

    public sealed class LoginDialog : AccountForm
    {
        public DXTextBox PasswordTextBox;
        public bool LoginAttempted;
        /// <summary>
        /// Login is allowed only once per attempt flag and only with both boxes non-empty.
        /// </summary>
        public bool CanLogin => !LoginAttempted && Text(EMailTextBox).Length > 0 && Text(PasswordTextBox).Length > 0;

        protected override void Awake()
        {
            base.Awake();
            PasswordTextBox = NewTextBox("PasswordTextBox", true);
        }

        public void Login()
        {
            // The flag is set before sending, and nothing here clears it, so CanLogin stays false
            // afterwards. Login itself does not check CanLogin.
            LoginAttempted = true;
            // The login ID is kept in CEnvir; StartGame later sends it to the select server.
            CEnvir.LoginID = Text(EMailTextBox);
            LOGEnvir.Enqueue(new C.Login { LoginID = CEnvir.LoginID, Password = Text(PasswordTextBox) });
        }
    }

    public sealed class NewAccountDialog : AccountForm
    {
        public DXTextBox Password1TextBox;
        public bool CreateAttempted;

        protected override void Awake()
        {
            base.Awake();
            Password1TextBox = NewTextBox("Password1TextBox", true);
        }
    }

    public sealed class ChangePasswordDialog : AccountForm
    {
        public DXTextBox CurrentPasswordTextBox, NewPassword1TextBox;
        public bool ChangeAttempted;
        /// <summary>
        /// Only the e-mail and new password are required; the current password box is not checked.
        /// </summary>
        public bool CanChange => !ChangeAttempted && Text(EMailTextBox).Length > 0 && Text(NewPassword1TextBox).Length > 0;

        protected override void Awake()
        {
            base.Awake();
            CurrentPasswordTextBox = NewTextBox("CurrentPasswordTextBox", true);
            NewPassword1TextBox = NewTextBox("NewPassword1TextBox", true);
        }

        // Password changes go through the sign-in service (ResetPassword panel); this form only keeps its state.
        public void Change()
        {
            ChangeAttempted = true;
        }
    }
}
