/*
 * Shows one withdrawal amount button and keeps the entry's id, amount, message and state from
 * SetData. The click listener from Awake uses those stored values, so SetData must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Scenes;
using Client.Controls;
using Library.Network.ClientPackets;
using Client.Envir;
public class WithdrawalItem : MonoBehaviour
{
	public Button btn;
	public Text amount;
	private int _amount;
	private int _id;
	private string msg;
	private int _state;
	void Awake()
	{
		btn.onClick.AddListener(() =>
		{
			// State 0 builds a YesNo message box holding the entry's message; state 1 sends the
			// withdrawal request. Any other state does nothing.
			if (_state == 0)
			{
				DXMessageBox box = Client.Envir.DXManager.InitObject<DXMessageBox>();
				box.message = msg;
				box.caption = "提现";
				box.buttons = DXMessageBoxButtons.YesNo;
			}
			else if (_state == 1)
			{
				// The id is cast to ushort, so the request carries the right id only for values
				// from 0 to 65535.
				CEnvir.Enqueue(new Library.Network.ClientPackets.Withdrawal
				{
					Id = (ushort)_id,
					Amount = _amount
				});
			}
		});
	}
	public void SetData(WithdrawalData data)
	{
		amount.text = string.Format("{0}元", data.amount);
		_amount = data.amount;
		_id = data.ID;
		msg = data.msg;
		_state = data.state;
	}
}
