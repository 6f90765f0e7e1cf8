// Kinds of window, used by DXWindow.Type to keep a window's saved settings.
namespace Client.UserModels
{
    public enum WindowType
    {
        None,
        ConfigBox,
        MagicBarBox,
        QuestTrackerBox,
        GuildMemberBox,
    }
}
