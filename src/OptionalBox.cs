/*
 * Shows a scrollable grid of selectable item slots, five per row, built from an id string. In one
 * mode, the slots describe item definitions; in the other, they hold matching items from the
 * player's inventory. Init clears the slots and rebuilds them, Change recolors them to match the
 * current selection in Game.dXOptionalBox, and InitColor resets every slot to white. Right-button
 * presses and releases over the box are passed on to the map control, and a new touch clears the
 * held mouse item.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Client.Scenes.GameScene;

public class OptionalBox : MonoBehaviour,IPointerMoveHandler, IPointerDownHandler,IPointerUpHandler
{
    private MirLibrary library;
    /// <summary>
    /// 1装备，2材料
    /// </summary>
    public int type;
    public RectTransform Content;
    public List<OptionalItem> OptionalItems = new List<OptionalItem>();
    /// <summary>
    /// A Gem of 1 means the slots are built from item definitions; any other value means they are
    /// looked up in the inventory grid.
    /// </summary>
    public int Gem;
    public int islock = 1;
    private void Awake()
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter, out library);
    }

    /// <summary>
    /// 初始化字符串
    /// </summary>
    /// <param name="itemid"></param>
    public void Init(string itemid,int _Gem)
    {
        ResetData();
        // An empty id string hides the box, but the slots are still rebuilt below.
        if (itemid == "")
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
        Gem = _Gem;
        // The id string is parsed as ","-separated entries of "id:count". The string is parsed
        // again for the count check and for the fill loop.
        Helpers.Constitute(ref OptionalItems, Helpers.instance.GetItem(itemid, ",", ":").Count);
        if(OptionalItems.Count > Helpers.instance.GetItem(itemid, ",", ":").Count)
        {
            // When more slots remain than there are parsed entries, only the last slot is hidden.
            OptionalItems[OptionalItems.Count - 1].gameObject.SetActive(false);
        }
        else
        {
            foreach (var optionalItem in OptionalItems)
            {
                optionalItem.gameObject.SetActive(true);
            }
        }
        int miah = 0;
        int k = 0;
        int z = 0;
        // The height uses ceiling division into rows of five at 62 units each, so 7 slots need 2
        // rows, or 124 units, while 5 slots need one row of 62.
        if(OptionalItems.Count % 5 == 0)
        {
            k = OptionalItems.Count / 5;
        }
        else
        {
            k = OptionalItems.Count / 5 + 1;
        }
        z = k * 62;
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, z);
        foreach (var item in Helpers.instance.GetItem(itemid, ",", ":"))
        {
             if(Gem == 1)
            {
                ItemInfo info = Globals.GetItemInfo(item.Key);
                int image = info.Image;
                if (info.Effect == Library.ItemEffect.Currency)
                {
                    image = 120;
                }
                OptionalItems[miah].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value,Gem);
            }
            else
            {
                // Every inventory cell is scanned. If several cells hold a matching item, the same
                // slot is overwritten and the last match wins; if no cell matches, the slot keeps
                // its earlier data.
                for (int a = 0; a < Game.InventoryBox.Grid.Grid.Length; a++)
                {
                    if (Game.InventoryBox.Grid.Grid[a].Item != null && Game.InventoryBox.Grid.Grid[a].Item.Index == item.Key)
                    {
                        int image = Game.InventoryBox.Grid.Grid[a].Item.Info.Image;
                        if(Game.InventoryBox.Grid.Grid[a].Item.Info.Effect == Library.ItemEffect.Currency)
                        {
                            image = 120;
                        }
                        OptionalItems[miah].SetData(library.CreateImage(image, ImageType.Image).Image, Game.InventoryBox.Grid.Grid[a].Item,Gem,type);
                    }
                }
            }
            // miah advances once per parsed entry, so slot positions follow the order of the
            // entries even when an inventory lookup finds nothing.
            miah ++;
        }
    }
    /// <summary>
    /// 颜色变化，并锁定材料格，禁止再拖到其他材料格里
    /// </summary>
    public void Change()
    {
        for (int i = 0; i < OptionalItems.Count; i++)
        {
            if (OptionalItems[i].Gem == 1)
            {
                // Slots in definition mode are only compared by item index, turning green when
                // selected and white otherwise, and never touch the lock fields.
                if (Game.dXOptionalBox.ItemIndex == OptionalItems[i].useItem.Info.Index)
                {
                    OptionalItems[i].Item.GetComponent<Image>().color = Color.green;
                    continue;
                }
                else
                    OptionalItems[i].Item.GetComponent<Image>().color = Color.white;
                continue;
            }
            if (Game.dXOptionalBox.ItemIndex == OptionalItems[i].StuffSynthesis.Index)
            {
                // A material slot is highlighted only if its Lock2 is 0 or equal to this box's
                // type. Lock1 is then set to 1 to mark it as taken.
                if (OptionalItems[i].StuffSynthesis.Lock2 == 0 || OptionalItems[i].StuffSynthesis.Lock2 == type)
                {
                    OptionalItems[i].StuffSynthesis.Lock1 = 1;
                    OptionalItems[i].Item.GetComponent<Image>().color = Color.green;
                    continue;
                }
            }
            // A slot whose Lock2 is set to a different type matches neither branch and keeps its
            // current color.
            if(Game.dXOptionalBox.StuffSynthesis == OptionalItems[i].StuffSynthesis && Game.dXOptionalBox.StuffSynthesis.Lock2 == type)
            {
                OptionalItems[i].Item.GetComponent<Image>().color = Color.white;
            }
            else if (OptionalItems[i].StuffSynthesis.Lock2 == 0 || OptionalItems[i].StuffSynthesis.Lock2 == type)
            {
                if(OptionalItems[i].StuffSynthesis.Lock1 != 0)
                {
                    OptionalItems[i].Item.GetComponent<Image>().color = Color.white;
                }
                else
                {
                    OptionalItems[i].StuffSynthesis.Lock1 = 0;
                    OptionalItems[i].Item.GetComponent<Image>().color = Color.white;
                }
            }
        }
    }
    /// <summary>
    /// 打开界面初始化为白色
    /// </summary>
    public void InitColor()
    {
        for (int i = 0; i < OptionalItems.Count; i++)
        {
            OptionalItems[i].Item.GetComponent<Image>().color = Color.white;
        }
    }
    public void OnPointerMove(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Right && Game != null)
        {
            // The map control receives Right while the right button is held, and OnPointerUp
            // resets it to Middle.
            Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Game != null)
        {
            Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }
    /// <summary>
    /// 清除数据
    /// </summary>
    public void ResetData()
    {
        // The loop runs from the end and stops removing once one slot is left, so slot 0 always
        // survives as a template. An empty list is left as it is.
        for (int i = OptionalItems.Count - 1; i >= 0; i--)
        {
            if(OptionalItems.Count != 1)
            {
                // DestroyImmediate is used so that the objects are gone before Init rebuilds the
                // list in the same frame.
                DestroyImmediate(OptionalItems[i].gameObject);
                OptionalItems.Remove(OptionalItems[i]);
            }
        }
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                if (GameScene.Game.MouseItem != null)
                    GameScene.Game.MouseItem = null;
            }
        }
    }
}
