/*
 * Fills one row of the recharge ranking from a ClientActiveRankInfo, showing the rank, the name, a
 * class label and the level.
 */
using Library;
using UnityEngine;
using UnityEngine.UI;

public class RankNode : MonoBehaviour {
    public Text Ranking;
    public Text Name;
    public Text Class;
    public Text Level;

    public void SetData(ClientActiveRankInfo info) {
        Ranking.text = info.RankTop.ToString();
        Name.text = info.CharacterName;

        // Only four classes have a label. Any other class leaves the previous text in place when a
        // row is reused.
        switch (info.Class) {
            case MirClass.Warrior:
                Class.text = "战士";

                break;
            case MirClass.Wizard:
                Class.text = "法师";
                break;
            case MirClass.Taoist:
                Class.text = "道士";
                break;
            case MirClass.Assassin:
                Class.text = "刺客";
                break;
        }
        Level.text = info.Level.ToString();
    }
}
