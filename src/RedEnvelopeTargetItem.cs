/*
 * Shows one bonus target row and turns a click into an action. SetData stores the target's id,
 * state and bonus type and picks the status label. The click listener set in Awake reads those
 * stored values later, so SetData must run before the row can do anything useful.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Envir;
using Library.Network.ClientPackets;
using SingleInstance;
using Library;

public class RedEnvelopeTargetItem : MonoBehaviour
{
	public Text targettext;
	public Button state;
	public Text statetext;
	private int index;
	private int states;
	private BonusType types;
	// Use this for initialization
	void Awake()
	{
		// Only two cases act on a click: state 1 claims this single packet by id, and state 0 on
		// an invitation target opens the share page. States 2 and 3, and non-invitation state 0,
		// do nothing.
		state.onClick.AddListener(() =>
		{
			if (states == 1)
			{
				CEnvir.Enqueue(new DrawRedPacket
				{
					Id = index,
					IsAll = false
				});
			}
			else if (states == 0 && types == BonusType.Invitation)
			{
				Application.OpenURL(string.Format("https://game.example/?ct=friend&ac=fx&smuid={0}&code={1}&serverid={2}", CEnvir.LoginID, RedEnvelopeWithdrawalManager.instance.InvitationCode, CEnvir.ServerID));
			}
		});
	}

	public void SetData(RedEnvelopeTargetData data)
	{
		index = data.Id;
		targettext.text = string.Format("+{0}元\t  {1}", data.amount, data.msg);
		states = data.state;
		types = data.bonusType;
		if (data.state == 0)
		{
			statetext.text = "未完成";
		}
		else if (data.state == 1)
		{
			statetext.text = "领取";
		}
		else if (data.state == 2)
		{
			statetext.text = "已领取";
		}
        else if (data.state == 3)
        {
            statetext.text = "已过期";
        }
		// The checks run in order and later ones overwrite earlier labels: a closed feature
		// replaces any state label, but an invitation target in state 0 still ends up showing the
		// share label.
		if (!RedEnvelopeWithdrawalManager.instance.OnOff)
		{
			statetext.text = "未开启";
		}
		if (data.bonusType == BonusType.Invitation && data.state == 0)
		{
			statetext.text = "分享";
		}
	}
}
