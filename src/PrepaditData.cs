/*
 * Holds a read-only snapshot of one recharge product, copied field by field from a PayInfo at
 * construction. Nothing changes it afterwards, and the UI reads the price, game currency, product
 * id and names from it.
 */
using Library.LanguageManager;
using Library.SystemModels;

public class PrepaditData
{
    int m_id;
    int m_type;
    int m_readMoney;
    int m_gameMoney;
    int m_firstAward;
    int m_extraAward;
    string m_name;
    string m_appproductID;
    string m_itemName;

    public int ID { get { return m_id; } }
    public int Type { get { return m_type; } }
    public int RealMoney { get { return m_readMoney; } }
    public int GameMoney { get { return m_gameMoney; } }
    public int FirstAward { get { return m_firstAward; } }
    public int ExtraAward { get { return m_extraAward; } }
    public string Name { get { return m_name; } }
    public string AppproductID { get { return m_appproductID; } }
    public string ItmeName { get { return m_itemName; } }



    /// <summary>
    /// Every field is read from data, so a null PayInfo throws here.
    /// </summary>
    public PrepaditData(PayInfo data)
    {
        m_id = data.ID;
        m_type = data.Type;
        m_readMoney = data.RealMoney;
        m_gameMoney = data.GameMoney;
        m_firstAward = data.FirstAward;
        m_extraAward = data.ExtraAward;
        m_name = data.Name;
        m_appproductID = data.AppproductID;
        m_itemName = data.ItemName;
    }
   
}
