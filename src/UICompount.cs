/*
 * Gem-compose panel. InitPanel fills it from a selectGem reply and stores the gem's Slot, gridType
 * and count. CompountOnClick sends those stored values back in a MakeUpGem request. OneTouch sends
 * an empty request that carries no panel state. ResetPanel clears the display and the count but
 * leaves Slot and gridType as they were.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Client.Scenes;
using Library.Network.ServerPackets;
using Library.Network.ClientPackets;
using Client.Envir;
using Library;
using Library.SystemModels;

public class UICompount : MonoBehaviour
{
    public Text nameText;
    public RawImage equipmentImage;
    public List<GemCompount> gemCompounts = new List<GemCompount>();
    public Text goldCostNum;
    public Button CompountButton;
    public Button OneTouch;
    public int Slot;
    public GridType gridType = GridType.None;
    private int GemCount = 0;
    private void Awake()
    {

        CompountButton.onClick.AddListener(CompountOnClick);
        OneTouch.onClick.AddListener(OneTouchOnClick);
    }


    private void CompountOnClick()
    {
        // Sends whatever was stored by the last InitPanel. Before any InitPanel this means count 0
        // and GridType.None.
        CEnvir.Enqueue(new MakeUpGem
        {
            Link = new CellLinkInfo { GridType = gridType, Slot = Slot, Count = GemCount }
        });
    }

    private void OneTouchOnClick()
    {
        CEnvir.Enqueue(new Library.Network.ClientPackets.OneTouch
        {            
        });     
    }

    public void InitPanel(Library.Network.ServerPackets.selectGem select)
    {
        // Clears first, so an unknown gem info index leaves the panel blank while Slot and
        // gridType keep their previous values.
        ResetPanel();
        ItemInfo gemInfo = Globals.GetItemInfo(select.gemItem.InfoIndex);
        if (gemInfo != null)
        {
            // Attaches the looked-up info to the item so the icon loop below can read
            // select.gemItem.Info.
            select.gemItem.Info = gemInfo;
            
            Slot = select.Slot;
            gridType = select.Type;
            nameText.text = gemInfo.nextName;
            // The result preview is found by the next item's name, and its image is shown only if
            // that lookup succeeds.
            ItemInfo equipmentItem = Globals.GetItemInfo(gemInfo.nextName);
            if (equipmentItem != null)
            {
                equipmentImage.texture = GameScene.Game.UIForgeBox.uiForge.library.CreateImage(equipmentItem.Image, ImageType.Image).Image;

                equipmentImage.gameObject.SetActive(true);
            }

            goldCostNum.text = gemInfo.composeGlod.ToString();
            GemCount = (int)select.gemItem.Count;
            // Fills the first slots with the same gem icon and name. For example, a count of 3
            // with 5 slots fills slots 0 to 2, and slots 3 and 4 stay as ResetPanel left them.
            for (int i = 0; i < gemCompounts.Count; i++)
            {
                if (i < select.gemItem.Count)
                {
                    gemCompounts[i].SetData(GameScene.Game.UIForgeBox.uiForge.library.CreateImage(select.gemItem.Info.Image, ImageType.Image).Image, select.gemItem.Info.ItemName);
                }
            }

        }
    }

    public void ResetPanel()
    {
        GemCount = 0;
        nameText.text = "";
        equipmentImage.gameObject.SetActive(false);
        goldCostNum.text = "";
        for (int i = 0; i < gemCompounts.Count; i++)
        {
            gemCompounts[i].ResetData();
        }
    }
}
