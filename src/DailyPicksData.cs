/*
 * Holds one daily-picks gift bag as read-only properties. Each property is backed by a private
 * field that the constructor copies once from a ClientGiftBag, and nothing in the class writes to
 * them afterwards.
 */
using Library.SystemModels;

public class DailyPicksData
{
    public int Index => _Index;
    public string Name => _Name;
    /// <summary>
    /// A packed list of reward entries, which DailyPicksNode splits on ";" and "," into item index
    /// and count pairs.
    /// </summary>
    public string ItemId => _ItemId;
    public int Type => _Type;
    public int Recharge => _Recharge;
    public bool IsGet => _IsGet;
    public int LimitCount => _LimitCount;
    public int BuyCount => _BuyCount;

    private int _Index;
    private string _Name;
    private string _ItemId;
    private int _Type;
    private int _Recharge;
    private bool _IsGet;
    private int _LimitCount;
    private int _BuyCount;

    /// <summary>
    /// info must not be null: every field is read from it, so a null argument throws before any
    /// field is assigned.
    /// </summary>
    public DailyPicksData(ClientGiftBag info)
    {
        _Index = info.index;
        _Name = info.Name;
        _ItemId = info.ItemId;
        _Type = info.Type;
        _Recharge = info.Recharge;
        _IsGet = info.IsGet;
        _LimitCount = info.LimitCount;
        _BuyCount = info.BuyCount;
    }
}
