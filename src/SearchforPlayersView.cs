/*
 * Panel for finding a player by name and sending them flowers. Search sends a SearchforPlayer
 * request with the typed name. Setdata shows the found name and the item to give. Give opens an
 * amount window whose confirm sends GiveFlower to that name. Close hides the panel and resets its
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Library;
using Client.Envir;
using Client.Controls;
using Client.Scenes;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;

public class SearchforPlayersView : MonoBehaviour
{
    public InputField NameInput;
    public Button SearchButton;
    public Button Close;
    public Text Character;
    public Text Give;
    public Button GiveButton;
    
    
    private string name;

    private byte objectid;

    private void Awake()
    {
        SearchButton.onClick.AddListener(() =>
        {
            CEnvir.Enqueue(new Library.Network.ClientPackets.SearchforPlayer() { Name = NameInput.text, });
        });

        Close.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            NameInput.text = "";
            Give.gameObject.SetActive(false);
            Character.gameObject.SetActive(false);
        });

        GiveButton.onClick.AddListener(() =>
        {
            // With no flower item in the flower list, the player instead gets a message box
            // telling them to buy one in the shop.
            if (GameScene.Game.UIFlowerListBox.FlowerList.FlowList.Item != null)
            {
                var window = DXManager.InitObject<DXItemAmountWindow>();
                window.caption = "赠送玩家";
                window.item = GameScene.Game.UIFlowerListBox.FlowerList.FlowList.Item;
                window.ConfirmButton.MouseClick += (o, a) =>
                {
                    // A zero or negative amount sends nothing. Any other amount is cast to int for
                    // the packet.
                    if (window.Amount <= 0) return;
                    // The target is Character.text, which holds the name from the last search
                    // reply.
                    CEnvir.Enqueue(new GiveFlower(){Name = Character.text,Count = (int)window.Amount});
                };
            }
            else
            {
                DXMessageBox.Show("您没有赠送物品，请去商城购买", "提示", DialogAction.None);
            }
        });
        
        // 添加输入框事件
        EventTriggerListener.Add(NameInput.transform).onSelect += OnNameInputSelect;
        EventTriggerListener.Add(NameInput.transform).onDeselect += OnNameInputDeselect;

        Character.gameObject.SetActive(false);
        Give.gameObject.SetActive(false);
    }
    
    

    public void Setdata(Library.Network.ServerPackets.SearchforPlayer p)
    {
        Character.gameObject.SetActive(true);
        Give.gameObject.SetActive(true);
        // A null name from the reply is shown as empty text instead.
        Character.text = p.SearchPlayers.Name ?? "";
        Give.text = "赠送" + p.SearchPlayers.ItemName;
    }


    private void OnDestroy()
    {
        // 移除输入框事件
        EventTriggerListener.Add(NameInput.transform).onSelect -= OnNameInputSelect;
        // Removes the handlers that Awake added to the listener on the same transform.
        EventTriggerListener.Add(NameInput.transform).onDeselect -= OnNameInputDeselect;
    }

    /// <summary>
    /// Selecting the name field sets the shared DXControl.isSelect flag, and deselecting it clears
    /// the flag.
    /// </summary>
    private void OnNameInputSelect(object o)
    {
        DXControl.isSelect = true;
    }

    private void OnNameInputDeselect(object o)
    {
        DXControl.isSelect = false;
    }
}
