/*
 * Shows one player who can receive gifts. SetData sets the player's name and a portrait chosen by
 * class and gender from the CNewUI000 library. The Give button opens an amount window for the
 * current gift item, and confirming a positive amount queues a GiveFlower packet addressed to the
 * shown name. If there is no gift item, a message box appears instead.
 */
using Client.Controls;
using Client.Envir;
using static Client.Scenes.GameScene;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using UnityEngine;
using UnityEngine.UI;

public class FlowerGiftListCharacter : MonoBehaviour
{
    public RawImage HeadImage;

    public Text Name;

    public Button GiveButton;

    MirLibrary library;
    private void Awake()
    {
        GiveButton.onClick.AddListener(() =>
        {
            if (Game.UIFlowerListBox.FlowerList.FlowList.Item != null)
            {
                var window = DXManager.InitObject<DXItemAmountWindow>();
                window.caption = "赠送玩家";
                window.item = Game.UIFlowerListBox.FlowerList.FlowList.Item;
                // Each click creates a new window and attaches a new confirm handler to it. The
                // amount is cast to int before sending.
                window.ConfirmButton.MouseClick += (o, e) =>
                {
                    // A zero or negative amount sends nothing.
                    if (window.Amount <= 0) return;

                    // The recipient is read from the Name label, so SetData must have filled it
                    // first.
                    CEnvir.Enqueue(new GiveFlower() { Name = Name.text, Count = (int)window.Amount });
                };
            }
            else
            {
                DXMessageBox.Show("您没有赠送物品，请去商城购买", "提示");
            }
        });
    }

    public void SetData(Library.FlowerGiftListCharacter info)
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.CNewUI000, out library);
        Name.text = info.Name;
        MirClass mirClass = info.Class;
        // Portraits come in male/female pairs per class: Warrior 945/946, Wizard 941/942, Taoist
        // 943/944. Any other class leaves the previous texture in place.
        switch (mirClass)
        {
            case MirClass.Warrior:
                if (info.Gender == MirGender.Male)
                {
                    HeadImage.texture = library.CreateImage(945, ImageType.Image).Image;
                }
                else
                {
                    HeadImage.texture = library.CreateImage(946, ImageType.Image).Image;
                }
                break;
            case MirClass.Wizard:
                if (info.Gender == MirGender.Male)
                {
                    HeadImage.texture = library.CreateImage(941, ImageType.Image).Image;
                }
                else
                {
                    HeadImage.texture = library.CreateImage(942, ImageType.Image).Image;
                }
                break;
            case MirClass.Taoist:
                if (info.Gender == MirGender.Male)
                {
                    HeadImage.texture = library.CreateImage(943, ImageType.Image).Image;
                }
                else
                {
                    HeadImage.texture = library.CreateImage(944, ImageType.Image).Image;
                }
                break;
        }
    }
}
