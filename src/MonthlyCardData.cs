/*
 * Read-only snapshot of one privilege card. The ClientPrivilegeInfo constructor copies Id, Type,
 * Condition, ItemId, Supplementary and State into private fields that are exposed through getters.
 */
using System;
using UnityEngine;
using Library.SystemModels;

public class MonthlyCardData
{
    public MonthlyCardData(ClientPrivilegeInfo info)
    {
        _Id = info.Id;
        _Type = info.Type;
        _Condition = info.Condition;
        _ItemId = info.ItemId;
        _Supplementary = info.Supplementary;
        _State = info.State;
    }
    /// <summary>
    /// Leaves the strings null and the numbers 0. MonthlyCardManager holds one of these until Init
    /// finds matching info.
    /// </summary>
    public MonthlyCardData() { }

    private int _Id;
    public int Id { get { return _Id; } }
    private int _Type;
    public int Type { get { return _Type; } }
    private int _Condition;
    public int Condition { get { return _Condition; } }
    private string _ItemId;
    public string ItemId { get { return _ItemId; } }
    private string _Supplementary;
    public string Supplementary { get { return _Supplementary; } }
    private int _State;
    public int State { get { return _State; } }
}
