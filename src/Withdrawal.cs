/*
 * Closing the withdrawal panel hides it and shows the target list content again. This undoes the
 * swap made by RedEnvelopeWithdrawal's withdrawal button.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Scenes;
using Client.Controls;
using Library.Network.ClientPackets;
using Client.Envir;
using Library.SystemModels;
using SingleInstance;
using Library;

public class Withdrawal : MonoBehaviour
{
    public Button WithClose;
    void Awake()
    {
        WithClose.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
            GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.content.gameObject.SetActive(true);
        });
    }
}
