/*
 * Singleton holding the VIP gift list. Init rebuilds the list from the given entries in order,
 * then tells the recharge panel to resize and refill its gift rows, so the panel must exist when
 * Init runs.
 */
using System.Collections.Generic;
using Client.Scenes;
using Library.SystemModels;
using SingleInstance;
using UnityEngine.Playables;

public class VIPGiftManager : SingleInstance<VIPGiftManager>
{
    List<VIPGiftData> m_VIPGiftData;
    public List<VIPGiftData> VIPGiftDatas
    {
        get
        {
            return m_VIPGiftData;
        }
    }

    public VIPGiftManager()
    {
        m_VIPGiftData = new List<VIPGiftData>();
    }
    public void Init(List<ClientVIPGiftBag> infos)
    {

        m_VIPGiftData.Clear();

        for (int i = 0; i < infos.Count; i++)
        {
            m_VIPGiftData.Add(new VIPGiftData(infos[i]));
        }
        GameScene.Game.UIPrepaidBox.uIPrepaid.InitVIPGift();
    }
}
