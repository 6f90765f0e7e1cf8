/*
 * Singleton store of announcements keyed by main title. Init replaces the whole set from a
 * SenAnnounce packet. When the login scene is active, it also shows that scene's notice box and
 * rebuilds the board.
 */
using System.Collections.Generic;
using UnityEngine;
using SingleInstance;
using Library.Network.GeneralPackets;

public class NoticeDataManager : SingleInstance<NoticeDataManager>
{
    public NoticeDataManager()
    {
        m_notice = new Dictionary<string, NoticeData>();
    }
    public void Init(SenAnnounce p)
    {
        m_notice.Clear();
        for (int i = 0; i < p.Announce.Count; i++)
        {
            var notice = new NoticeData(p.Announce[i]);
            // Indexer assignment means a repeated title overwrites the earlier notice instead of
            // throwing.
            m_notice[notice.MainTitle] = notice;
        }

        // 往 loading场景推送
        Client.Scenes.LoginScene loginScene = Client.Controls.DXControl.ActiveScene as Client.Scenes.LoginScene;
        if (loginScene != null)
        {
            loginScene.NoticeBox.Visible = true;
            loginScene.NoticeBox.notice.InitNotice();
        }
    }

    private Dictionary<string, NoticeData> m_notice;
    public Dictionary<string, NoticeData> Notices
    {
        get { return m_notice; }
    }
}
