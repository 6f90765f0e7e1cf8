/*
 * Holds one bonus target as a read-only snapshot. The constructor copies id, amount, state, bonus
 * type and message out of a BonusInfo once, and the properties expose only those copies, so later
 * changes to the source object do not reach the list rows.
 */
using Library;
using Library.SystemModels;

public class RedEnvelopeTargetData
{
    private int _Id;
    private int _amount;
    private BonusType _bonusType;
    private int _state;
    private string _msg;
    public int Id
    {
        get { return _Id; }
    }
    public int amount
    {
        get { return _amount; }
    }
    public BonusType bonusType
    {
        get { return _bonusType; }
    }
    public int state
    {
        get { return _state; }
    }
    public string msg
    {
        get { return _msg; }
    }
    public RedEnvelopeTargetData(BonusInfo info)
    {
        this._Id = info.Id;
        this._amount = info.amount;
        // state stays a raw int; RedEnvelopeTargetItem maps 0 to 3 to labels and treats 1 as
        // claimable.
        this._state = info.state;
        this._bonusType = info.bonusType;
        this._msg = info.msg;
    }
}
