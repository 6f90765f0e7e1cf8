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
            GameScene.Game.RedEnvelopesBox.RedEnvelopeWithdrawal.content.gameObject.SetActive(true);

        });
        
        
        EventTriggerListener.Add(Name.transform).onSelect += o => DXControl.isSelect = true;
        EventTriggerListener.Add(Name.transform).onDeselect += o =>  DXControl.isSelect = false;
        EventTriggerListener.Add(ID.transform).onSelect += o => DXControl.isSelect = true;
        EventTriggerListener.Add(ID.transform).onDeselect += o =>  DXControl.isSelect = false;
        
    }
    private void OnDestroy() {
        EventTriggerListener.Add(Name.transform).onSelect -= o => DXControl.isSelect = true;
        EventTriggerListener.Add(Name.transform).onDeselect -= o =>  DXControl.isSelect = false;
        EventTriggerListener.Add(ID.transform).onSelect -= o => DXControl.isSelect = true;
        EventTriggerListener.Add(ID.transform).onDeselect -= o =>  DXControl.isSelect = false;
    }
}
