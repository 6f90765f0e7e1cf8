/*
 * Read-only copy of one daily recharge gift bag, taken field by field from a ClientEveryDayGiftBag
 * in the constructor.
 */
using Library.SystemModels;

public class DailyRechargeData
{
    public int Id => _Id;
    public int Type => _Type;
    public int Condition => _Condition;
    public string ItemId => _ItemId;
    /// <summary>
    /// Drives DailyRechargeNode's claim button. The values 0, 1 and 2 each select a display; any
    /// other value leaves the button as it was.
    /// </summary>
    public int state => _state;

    /// <summary>
    /// DailyRechargeNode shows this as the amount still to recharge, and shows it only when
    /// Condition is non-zero.
    /// </summary>
    public int Money => _Money;

    private int _Id;
    private int _Type;
    private int _Condition;
    private string _ItemId;
    private int _state;
    private int _Money;

    public DailyRechargeData(ClientEveryDayGiftBag info)
    {
        _Id = info.Id;
        _Type = info.Type;
        _Condition = info.Condition;
        _ItemId = info.ItemId;
        _state = info.state;
        _Money = info.Money;
    }
}
