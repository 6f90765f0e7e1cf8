/*
 * Holds one gift bag entry copied from a ClientGiftBag and exposes it only through read-only
 * properties, so an entry stays fixed until the manager rebuilds its list.
 */
using UnityEngine;
using Library;
using Library.SystemModels;

public class GemSpecialData : MonoBehaviour
{
    private int _Index;
    public int Index => _Index;

    private string _Name;
    public string Name => _Name;

    private string _ItemId;
    public string ItemId => _ItemId;

    private int _Type;
    public int Type => _Type;
    
    private int _Recharge;
    public int Recharge => _Recharge;

    private bool _IsGet;
    public bool IsGet => _IsGet;

    private int _LimitCount;
    public int LimitCount => _LimitCount;

    private int _BuyCount;

    public int BuyCount => _BuyCount;

    /// <summary>
    /// In GemSpecialNode, IsGet picks the buy button text, and BuyCount over LimitCount forms the
    /// weekly limit label.
    /// </summary>
    public GemSpecialData(ClientGiftBag info)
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
