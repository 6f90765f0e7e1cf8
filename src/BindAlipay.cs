/*
 * Lets the player enter a name and an ID and submit them, and manages the panel that holds them.
 * The confirm button queues a SetZFBLogin packet through CEnvir.Enqueue. The close button hides
 * the panel, clears both fields and shows the red envelope withdrawal content again. Selecting
 * either field sets DXControl.isSelect to true, and deselecting it sets the flag to false.
 * OnDestroy removes those handlers.
 */
using System;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class BindAlipay : MonoBehaviour {
    public InputField Name;
    public InputField ID;
    public Button  determine;
    public Button BindClose;

    void Awake() {
        determine.onClick.AddListener(() => {
            // Both fields must be non-empty, or the click does nothing. The fields are not cleared
            // after a send.
            if(!string.IsNullOrEmpty(ID.text) && !string.IsNullOrEmpty(Name.text)) {
                CEnvir.Enqueue(new SetZFBLogin {
                    ZFBLogin = ID.text,
                    Name = Name.text
                });
            }
        });
        BindClose.onClick.AddListener(() => {
            gameObject.SetActive(false);
            Name.text = String.Empty;
            ID.text = String.Empty;
            // Closing this panel turns the red envelope withdrawal content back on.
            GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.content.gameObject.SetActive(true);

        });
        
        
        // The same select and deselect pair goes on both fields, so the flag is raised while
        // either field has focus.
        EventTriggerListener.Add(Name.transform).onSelect += OnInputSelect;
        EventTriggerListener.Add(Name.transform).onDeselect += OnInputDeselect;
        EventTriggerListener.Add(ID.transform).onSelect += OnInputSelect;
        EventTriggerListener.Add(ID.transform).onDeselect += OnInputDeselect;
        
    }
    private void OnInputSelect(object o) {
        DXControl.isSelect = true;
    }
    private void OnInputDeselect(object o) {
        DXControl.isSelect = false;
    }
    private void OnDestroy() {
        // Removes the handlers added in Awake. Each one is reached again by passing the same
        // transform to EventTriggerListener.Add.
        EventTriggerListener.Add(Name.transform).onSelect -= OnInputSelect;
        EventTriggerListener.Add(Name.transform).onDeselect -= OnInputDeselect;
        EventTriggerListener.Add(ID.transform).onSelect -= OnInputSelect;
        EventTriggerListener.Add(ID.transform).onDeselect -= OnInputDeselect;
    }
}
