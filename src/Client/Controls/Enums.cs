// Stands in for the client's control enums: button looks, message box buttons and actions.
namespace Client.Controls
{
    public enum ButtonType
    {
        Default,
        SmallButton,
    }

    public enum DXMessageBoxButtons
    {
        None,
        OK,
        YesNo,
    }

    public enum DialogAction
    {
        None,
        Close,
        ReturnToLogin,
    }
}
