/*
 * Read-only copy of one announcement: Title becomes the dictionary key and button label,
 * Titleannounce the heading and Announce the body.
 */
using Library;

public class NoticeData
{
    public NoticeData(GAnnounce data)
    {
        mainTitle = data.Title;
        longTitle = data.Titleannounce;
        content = data.Announce;
    }

    private string mainTitle;
    public string MainTitle { get { return mainTitle; } }

    private string longTitle;
    public string LongTitle { get { return longTitle; } }

    private string content;
    public string Content { get { return content; } }
}
