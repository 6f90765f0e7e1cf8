/*
 * Acts as one recharge button: Init shows the game currency and price of a PrepaditData and hooks
 * up the buy button. A click either queues a PaySelect packet, when the manager's IsGM is set, or
 * starts a payment through SDKManager. FirstCharge hides the first-charge marker.
 */
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using Library.SystemModels;
using Sirenix.OdinInspector;
using SUIFW;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PrepaidItem : MonoBehaviour
{
    public Text GameMoneyText;
    public Image IconImage;
    public Text CostText;
    public Button BuyBtn;
    public Image FirstImage;
    public PrepaditData m_data;


    public void Init(PrepaditData data)
    {
        GameMoneyText.text = data.GameMoney.ToString() + data.ItmeName;
        CostText.text = data.RealMoney.ToString()+"元";

        m_data = data;

        // Each call to Init adds another listener to the button.
        BuyBtn.onClick.AddListener(ButtonClick);
    }
    void ButtonClick()
    {
        if ( m_data != null)
        {

            Debug.LogError("购买金条代码： " + m_data.AppproductID);

            // The GM path bypasses the SDK; the packet carries the product id, the current user's
            // name and the product type.
            if(PrepaditDataManager.instance.IsGM)
            {
                PaySelect code = new PaySelect { appproductID = m_data.AppproductID, cName = GameScene.Game.User.Name, Type = m_data.Type };
                CEnvir.Enqueue(code);
            }
            else
            {

                SingleInstance.MonoSingleInstanceDontDestroy<SDKManager>.instance.Pay(m_data.AppproductID, m_data.ItmeName, m_data.RealMoney, m_data.GameMoney, m_data.RealMoney, "个", m_data.Name);
            }
   

        }
    }

    public void FirstCharge()
    {
        FirstImage.gameObject.SetActive(false);
    }
}
