/*
 * Shows one reward tier. SetData fills the PrizeItem slots from reward strings and stores the tier
 * index. The complete button sends a GetReward packet carrying that index. The button starts
 * disabled, and RechargeRanking.InitRank turns it on when the tier can be claimed.
 */
using Client.Envir;
using Library.Network.ClientPackets;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeNode : MonoBehaviour {
    public List<PrizeItem> prizeItems = new List<PrizeItem>();
    public Text rewaed;
    public Button CompleteBtn;
    public Text CompleteText;
    /// <summary>
    /// Stays -1 until SetData runs, so a click before then sends select -1.
    /// </summary>
    private int index = -1;

    private void Awake() {
        Helpers.Constitute(ref prizeItems, 3);
        CompleteBtn.onClick.AddListener(OnCompleteClick);
        CompleteBtn.enabled = false;
    }

    public void SetData(List<string> _reward, int _index) {
        for (int i = 0; i < prizeItems.Count; i++) {
            // Slots past the end of the reward list are reset and hidden, which clears anything
            // left over from an earlier SetData call.
            if (i < _reward.Count) {
                // Each string is split on '-', so "5-abc" becomes Init(5, "abc"). Any other number
                // of parts hides the slot, and a non-numeric first part makes int.Parse throw.
                string[] tmpStr = _reward[i].Split("-");
                if (tmpStr.Length == 2) {
                    prizeItems[i].Init(int.Parse(tmpStr[0]), tmpStr[1]);
                    prizeItems[i].gameObject.SetActive(true);
                } else {
                    prizeItems[i].ResetData();
                    prizeItems[i].gameObject.SetActive(false);
                }
            } else {
                prizeItems[i].ResetData();
                prizeItems[i].gameObject.SetActive(false);
            }
        }
        index = _index;
    }

    void OnCompleteClick() {
        CEnvir.Enqueue(new GetReward { select = index });
    }
}
