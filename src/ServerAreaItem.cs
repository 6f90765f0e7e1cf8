/*
 * One server-area entry. Init labels it and stores its server list. A click tells the login
 * scene's ChoiceServer to list those servers, dim every area and highlight this one.
 */
using UnityEngine.UI;
using Client;
using Client.Controls;
using Client.Scenes;
using UnityEngine;
using System.Collections.Generic;

public class ServerAreaItem : MonoBehaviour
{
    public Button AreaButton;
    public Text AreaText;
    public Image myImage;

    private  List<ServerData> m_data;
    public List<ServerData> data { get { return m_data; }}

    public void Init(string str, List<ServerData> data)
    {
        gameObject.SetActive(true);
        AreaText.text = str;
        m_data = data;
        // Reverse works in place on the list passed in, which is ServerDataManager's own list, so
        // that list's order flips on every Init.
        m_data.Reverse();
       
        AreaButton.onClick.AddListener(ButtonOnClick);
    }

    public void Reset()
    {
        gameObject.SetActive(false);
    }

    public void ButtonOnClick()
    {
        // Does nothing unless the active scene is a LoginScene.
        LoginScene s = DXControl.ActiveScene as LoginScene;

        if (s == null) return;
        
        s.ChoiceServerBox.choiceServer.CreateServer(data);
        // All areas are dimmed before this one gets liangSprite, which leaves only this entry
        // highlighted.
        s.ChoiceServerBox.choiceServer.ChanegAreaItemSpite();
        myImage.sprite = s.ChoiceServerBox.choiceServer.liangSprite;
    }
}
