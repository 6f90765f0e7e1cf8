/*
 * Turns the login packet's server list into ServerData objects, grouped by area name.
 * ServerDataManager.Init rebuilds the grouping each time and preselects the player's last server.
 * ServerItem later replaces that selection through choiseServer when a server button is clicked.
 */
using Library;
using Library.Network.GeneralPackets;
using Library.Network.ServerPackets;
using SingleInstance;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ServerData
{
    /// <summary>
    /// Two ids are kept: m_id comes from ServerID and m_fakeid from ID. The last-server lookup
    /// matches on ID.
    /// </summary>
    private ushort m_id;
    private uint m_fakeid;
    private string m_name;
    private ServerState m_state;
    private string m_ip;
    private ushort m_port;

    public ushort id
    {
        get
        {
            return m_id;
        }
    }

    public uint fakeid
    {
        get
        {
            return m_fakeid;
        }
    }

    public string name
    {
        get
        {
            return m_name;
        }
    }

    public ServerState state
    {
        get
        {
            return m_state;
        }
    }

    /// <summary>
    /// Returns the name followed by a bracketed state tag; for example, "A1" when busy gives
    /// "A1[繁忙]". A state not listed in the switch returns the name alone.
    /// </summary>
    public string getServerState
    {
        get
        {
            string retstr = string.Empty;
            switch (state)
            {
                case ServerState.close:
                    retstr = "[关闭]";
                    break;
                case ServerState.smoothness:
                    retstr = "[流畅]";
                    break;
                case ServerState.busy:
                    retstr = "[繁忙]";
                    break;
                case ServerState.full:
                    retstr = "[满员]";
                    break;
            }
            retstr = name + retstr;
            return retstr;
        }
    }

    public string IP
    {
        get
        {
            return m_ip;
        }
    }

    public ushort Port
    {
        get
        {
            return m_port;
        }
    }

    public ServerData(ServerInformation data)
    {
        m_id = data.ServerID;
        m_name = data.ServerName;
        m_state = data.ServerState;
        m_ip = data.SelectIP;
        m_port = data.SelectPort;
        m_fakeid = data.ID;
    }
}

public class ServerDataManager : SingleInstance<ServerDataManager>
{
    private Dictionary<string, List<ServerData>> m_servers;

    private ServerData m_choiseServer;

    public Dictionary<string, List<ServerData>> servers
    {
        get
        {
            return m_servers;
        }
    }

    public ServerData choiseServer
    {
        get
        {
            return m_choiseServer;
        }
        set
        {
            m_choiseServer = value;
        }
    }

    public ServerDataManager()
    {
        m_servers = new Dictionary<string, List<ServerData>>();
    }

    public void Init(Library.Network.ServerPackets.Login p)
    {
        // Clearing the dictionary lets a second login packet replace the old grouping.
        m_servers.Clear();
        ServerInformation target = null;
        for (int i = 0; i < p.server.Count; i++)
        {
            target = p.server[i];
            // An area's list is created the first time its name appears, and servers keep their
            // packet order within each area.
            if (!m_servers.ContainsKey(target.ServerAreaName))
            {
                m_servers.Add(target.ServerAreaName, new List<ServerData>());
            }
            m_servers[target.ServerAreaName].Add(new ServerData(target));
        }
        // LastServerID is read from the final entry left in target after the loop. An empty server
        // list leaves target null and the selection null. The selected ServerData is a new object,
        // not the one stored in m_servers.
        target = target != null ? GetServer(p.server, target.LastServerID) : null;
        if (target != null)
        {
            m_choiseServer = new ServerData(target);
        }
        else
        {
            m_choiseServer = null;
        }
    }

    /// <summary>
    /// Searches in order and returns the first entry whose ID equals serverId, or null when there
    /// is none.
    /// </summary>
    private ServerInformation GetServer(List<ServerInformation> msg, int serverId)
    {
        ServerInformation target = null;
        for (int i = 0; i < msg.Count; i++)
        {
            if (msg[i].ID == serverId)
            {
                target = msg[i];
                break;
            }
        }
        return target;
    }
}
