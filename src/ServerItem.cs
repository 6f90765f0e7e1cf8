/*
 * Shows one server as a button labelled with its name and state. Clicking it stores the server as
 * ServerDataManager's selection. When the login scene is active, the click also closes the server
 * chooser and puts the label on the choose-server button.
 */
using Client.Scenes;
using SingleInstance;
using UnityEngine;
using UnityEngine.UI;

public class ServerItem : MonoBehaviour
{
    public Button AreaButton;
    public Text ServerText;
    private ServerData m_data;

    public void Init(ServerData data)
    {
        gameObject.SetActive(true);
        ServerText.text = data.getServerState;
        m_data = data;
        AreaButton.onClick.AddListener(ButtonClick);
    }

    private void ButtonClick()
    {
        if (m_data != null)
        {
            // The selection is stored before the scene check, so it holds even when the active
            // scene is not a LoginScene.
            ServerDataManager.instance.choiseServer = m_data;
            LoginScene login = Client.Controls.DXControl.ActiveScene as LoginScene;
            if (login == null)
            {
                return;
            }
            login.ChoiceServerBox.Visible = false;
            login.ChoiceServerbtn.Label.Text = ServerDataManager.instance.choiseServer.getServerState;
        }
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
