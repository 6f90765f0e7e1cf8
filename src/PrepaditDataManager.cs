/*
 * Singleton holding the recharge product list. Init replaces the whole list with the PayInfo
 * entries in their given order, and IsGM is read by PrepaidItem to choose between sending a packet
 * and calling the payment SDK.
 */
using System.Collections.Generic;
using Library.SystemModels;
using SingleInstance;
using UnityEngine.Playables;

public class PrepaditDataManager : SingleInstance<PrepaditDataManager>
{
    bool aux;
    public bool IsGM
    {
        get
        {
            return aux;
        }
        set
        {
            aux = value;
        }
    }
    public List<PrepaditData> prepaditDatas
    {
        get
        {
            return m_prepaditDatas;
        }
    }

    List<PrepaditData> m_prepaditDatas;

    public PrepaditDataManager()
    {
        m_prepaditDatas = new List<PrepaditData>();
    }
    public void Init(List<PayInfo> payInfos)
    {

        m_prepaditDatas.Clear();

        for (int i = 0; i < payInfos.Count; i++)
        {
            m_prepaditDatas.Add(new PrepaditData(payInfos[i]));
        }
    }
}
