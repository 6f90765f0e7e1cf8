/*
 * Client-side title record. Fixed fields are copied once from a TitleInfo, while the ownership
 * state and wear flag change through ChangeState and NewTitle.
 */
using Library.SystemModels;

public class TitleData
{
    private int m_id;
    private string m_name;
    private int m_type;
    private string m_attribute;
    private int m_iconIndex;
    private int m_frameCount;
    private string m_getConditions;

    /// <summary>
    /// Both start at 0, which matches TitleState.NoHave for State.
    /// </summary>
    private int m_state;
    private int m_wear;

    public int ID { get { return m_id; } }
    public string Name { get { return m_name; } }
    public int Type { get { return m_type; } }
    public string Attribute { get { return m_attribute; } }
    public int IconIndex { get { return m_iconIndex; } }
    public int FrameCount { get { return m_frameCount; } }
    public string GetConditions { get { return m_getConditions; } }
    public int State { get { return m_state; } }
    public int Wear { get { return m_wear; } }
    public TitleData(TitleInfo data)
    {
        m_id = data.ID;
        m_name = data.Name;
        m_type = data.Type;
        m_attribute = data.Attribute;
        m_iconIndex = data.IconIndex;
        m_frameCount = data.FrameCount;
        m_getConditions = data.GetConditions;
    }

    public void ChangeState(ClientTitleState data)
    {
        m_state = data.State;
        m_wear = data.Wear;
    }

    public void NewTitle()
    { 
        // Marks the title as owned, the same value as TitleState.Have; Wear is left unchanged.
        m_state = 1;
    }

    public static class TitleState
    {
        public const int NoHave = 0, Have = 1;
    }
}
