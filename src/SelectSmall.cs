/*
 * Shows a list of trumpet entries as TrumpetNodeItem rows, plus buttons that close the panel back
 * to login, open AboutTrumpet or open AddTrumpet. SetTrummpetList fills the rows and sizes the
 * scroll content to fit them.
 */
using Client.Scenes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectSmall : MonoBehaviour
{
    public Button cancellationbutton;
    public Button tipbutton;
    public Button pulsbutton;
    public Text UserName;
    public AboutTrumpet AboutTrumpet;
    public AddTrumpet AddTrumpet;
    public RectTransform TrumpetContent;

    public List<TrumpetNodeItem> TrumpetNodeItems = new List<TrumpetNodeItem>();
    void Awake()
    {
        cancellationbutton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
            LoginScene login = Client.Controls.DXControl.ActiveScene as LoginScene;
            login.LoginView.Login.gameObject.SetActive(true);
        });
        tipbutton.onClick.AddListener(() =>
        {
            AboutTrumpet.gameObject.SetActive(true);
        });
        pulsbutton.onClick.AddListener(() =>
        {
            AddTrumpet.gameObject.SetActive(true);
        });
    }

    public void SetTrummpetList(TrumpetList[] lists)
    { 
        // Every item is hidden first, and only those with a matching entry are filled and shown,
        // so rows beyond lists.Length stay hidden.
        Helpers.Constitute(ref TrumpetNodeItems, lists.Length);
        for (int i = 0; i < TrumpetNodeItems.Count; i++)
        {
            TrumpetNodeItems[i].gameObject.SetActive(false);
            if (i < lists.Length)
            {
                TrumpetNodeItems[i].SetData(lists[i]);
                TrumpetNodeItems[i].gameObject.SetActive(true);
            }
        }
        // Content height is 50 per entry while the width is kept; for example, three entries give
        // a height of 150.
        TrumpetContent.sizeDelta = new Vector2(TrumpetContent.sizeDelta.x, 50 * lists.Length);
    }
}
