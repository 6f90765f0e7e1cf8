/*
 * Read-only, client-side copy of one investment tier received from the server, built by
 * LevelInvestmentManager and read by the panel rows.
 */
using System;
using Client.Envir;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.SystemModels;
using Library.Network.ClientPackets;

public class LevelInvestmentData
{
    private int _Id;//primary key ID
    private int _Type;//Type ;
    private int _Condition;//eligibility
    private string _ItemId;//prop itemID
    private int _State;

    public int Id => _Id;
    public int Type => _Type;
    public int Condition => _Condition;
    public string ItemId => _ItemId;
    public int State => _State;

    /// <summary>
    /// Each field is copied once here, and there are no setters, so a tier changes only when the
    /// manager rebuilds its list.
    /// </summary>
    public LevelInvestmentData(ClientInvestmentInfo info)
    {
        _Id = info.Id;
        _Type = info.Type;
        _Condition = info.Condition;
        _ItemId = info.ItemId;
        _State = info.State;
    }
}
