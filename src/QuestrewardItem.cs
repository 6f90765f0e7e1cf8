/*
 * One reward slot. Init shows the texture at native size and builds a ClientUserItem from the item
 * info for the given index and count. Clicking puts that item into GameScene.Game.MouseItem.
 */
using Client.Scenes;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using ItemType = Library.ItemType;

[Hotfix]
public class QuestrewardItem : MonoBehaviour {
    public RawImage reawrdImage;
    public Button myButton;
    public Text Experience;
    public Text Prestige;
    ClientUserItem Item;

    public void Init(Texture2D texture, int index, int count) {
        reawrdImage.texture = texture;
        reawrdImage.SetNativeSize();
        var info = Globals.GetItemInfo(index);
        Item = new ClientUserItem(info, count);
        if (Item?.Info == null)
            Item.Info = info;
        // Removing the listener before adding it keeps repeated Init calls from stacking click
        // handlers.
        myButton.onClick.RemoveListener(BtnClick);
        myButton.onClick.AddListener(BtnClick);
    }

    public void BtnClick() {
        //主要为了弹出物品
        if (Item?.Info != null)
            GameScene.Game.MouseItem = Item;
    }
}
