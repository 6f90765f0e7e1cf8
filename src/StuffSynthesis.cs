/*
 * Plain data holder for an index, an item id and two lock values. The constructor assigns through
 * the properties. Each setter only stores its own field, so the assignment order has no effect.
 */
using UnityEngine;

public class StuffSynthesis 
{
    private int m_Itemid;
    private int m_Index;
    private int m_Lock1;
    private int m_Lock2;

    public StuffSynthesis(int _Index,int _Itemid,int _Lock1,int _Lock2)
    {
        Index = _Index;
        Itemid = _Itemid;
        Lock2 = _Lock2;
        Lock1 = _Lock1;
    }

    public int Itemid

    {
        set { m_Itemid = value; }
        get { return m_Itemid; }
    }

    public int Index
    {
        set {  m_Index = value; }
        get { return m_Index; }
    }

    public int Lock1
    {
        set {  m_Lock1 = value; }
        get { return m_Lock1; }
    }


    public int Lock2
    {
        set { m_Lock2 = value; }
        get { return m_Lock2; }
    }
}
