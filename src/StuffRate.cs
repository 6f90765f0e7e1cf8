/*
 * Plain data holder pairing a name with a rate and a count. The constructor goes through the
 * public properties, which store values unchanged with no checks.
 */
using UnityEngine;

public class StuffRate
{
    private string m_name;
    private int m_rate;
    private int m_count;
    public StuffRate(string _name,int _rate,int _count)
    {
        name = _name;
        rate = _rate;
        count = _count;
    }

    public string name
    {
        set { m_name = value; }
        get { return m_name; }
    }
    public int rate
    {
        set { m_rate = value; }
        get { return m_rate; }
    }
    public int count
    {
        set { m_count = value; }
        get { return m_count; }
    }

}
