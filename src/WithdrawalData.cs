/*
 * Read-only copy of one withdrawal option. The constructor takes id, amount, type, message and
 * state from a ReceiveData, and WithdrawalItem uses the amount, id, message and state.
 */
using Library;
using Library.SystemModels;
public class WithdrawalData
{
	private int _id;
	private int _amount;
	private ReceiveType _receiveType;
	private string _msg;
	private int _state;
	public int ID
	{
		get { return _id; }
	}
	public int amount
	{
		get { return _amount; }
	}
	public ReceiveType receiveType
	{
		get { return _receiveType; }
	}
	public string msg
	{
		get { return _msg; }
	}
	public int state
	{
		get { return _state; }
	}
	public WithdrawalData(ReceiveData data)
	{
		this._id = data.Id;
		this._amount = data.amountMoney;
		this._receiveType = data.receiveType;
		this._msg = data.Msg;
		this._state = data.state;
	}
}
