/*
 * Sends a gift-code redemption packet built from the text in the input field. While that field has
 * focus, it keeps the shared DXControl.isSelect flag set.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExchangeCode : MonoBehaviour
{
    public InputField WXExchangeInput;

    public Button ExcahngeBtn;

    private void Awake()
    {
        ExcahngeBtn.onClick.AddListener(() =>
        {
            // An empty field sends nothing. Any other text is sent exactly as typed, with no
            // trimming.
            if (!string.IsNullOrEmpty(WXExchangeInput.text))
            {
                CEnvir.Enqueue(new GetGiftBuilder() { code = WXExchangeInput.text });
            }
        });

        // These focus handlers are removed again in OnDestroy, so isSelect follows this field only
        // while the object exists.
        EventTriggerListener.Add(WXExchangeInput.transform).onSelect += OnInputSelect;
        EventTriggerListener.Add(WXExchangeInput.transform).onDeselect += OnInputDeselect;
    }

    private void OnInputSelect(BaseEventData o)
    {
        DXControl.isSelect = true;
    }

    private void OnInputDeselect(BaseEventData o)
    {
        DXControl.isSelect = false;
    }

    private void OnDestroy()
    {
        // Detaches the same two methods that Awake attached.
        EventTriggerListener.Add(WXExchangeInput.transform).onSelect -= OnInputSelect;
        EventTriggerListener.Add(WXExchangeInput.transform).onDeselect -= OnInputDeselect;
    }
}
