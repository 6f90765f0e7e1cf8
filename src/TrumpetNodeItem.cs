/*
 * One row of the trumpet list: SetData stores a name and uid, and clicking either the row's own
 * Button or JoinBtn logs in with that uid through WindowsSDKPanel.
 */
using Client.LobbyObjects;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;

public class TrumpetNodeItem : MonoBehaviour
{
    public Text TrumpetName;
    public Button JoinBtn;
    Button mybutton;
    string uid;
    void Awake()
    {
        TrumpetName.text = "";
        mybutton = GetComponent<Button>();
        mybutton.onClick.AddListener(EnterGame);
        JoinBtn.onClick.AddListener(EnterGame);
    }

    public void SetData(TrumpetList list)
    {
        TrumpetName.text = list.UserName;
        uid = list.Uid;
    }
    void EnterGame()
    {
        WindowsSDKPanel.instance.TrumpetLogin(uid);
    }
}
