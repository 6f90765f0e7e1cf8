/*
 * Shows one item slot in a picker: SetData fills its icon and count and builds or stores a
 * ClientUserItem, and a click hands that item to the game's mouse and to dXOptionalBox. The Gem
 * flag set by SetData picks which index is passed on: the item info's index when Gem is 1, the
 * user item's own index otherwise. On the non-gem path, the synthesis entry matched in the second
 * SetData decides whether the box is unlocked and refreshed.
 */
using System;
using Client.Envir;
using Client.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Library;
using Library.SystemModels;
using Client.Extentions;
using System.Linq;

public class OptionalItem : MonoBehaviour,IPointerExitHandler, IPointerEnterHandler 
{
    public Text num;
	public RawImage ItemRawImage;
	public GameObject Item;
    public ClientUserItem useItem;
    public StuffSynthesis StuffSynthesis;
    public int Gem;

    void Awake()
	{
		// The listener is attached once in Awake, so it reads useItem, Gem and StuffSynthesis as
		// they are at click time, not as they were when it was added.
		Item.GetComponent<Button>().onClick.AddListener(delegate
        {
            if (useItem?.Info != null)
            {
                GameScene.Game.MouseItem = useItem;
                if (Gem==1)
                {
                    GameScene.Game.dXOptionalBox.ItemIndex = useItem.Info.Index;
                    GameScene.Game.dXOptionalBox.ItemCount =(int) useItem.Count;
                    GameScene.Game.dXOptionalBox.OptionalBox.Change();
                }
                else
                {
                    GameScene.Game.dXOptionalBox.ItemIndex = useItem.Index;
                    GameScene.Game.dXOptionalBox.ItemCount = (int) useItem.Count;
                    if (this. StuffSynthesis!=null)
                    {
                        // A Lock2 of 0, or one equal to the box's current type, lets the selection
                        // through: islock becomes 1 and the box refreshes. Any other Lock2 sets
                        // islock to 2 and skips Change.
                        if (this.StuffSynthesis.Lock2 == 0|| this.StuffSynthesis.Lock2 == GameScene.Game.dXOptionalBox.OptionalBox.type)
                        {
                            GameScene.Game.dXOptionalBox.OptionalBox.islock = 1;
                            GameScene.Game.dXOptionalBox.OptionalBox.Change();
                        }
                        else
                        {
                            GameScene.Game.dXOptionalBox.OptionalBox.islock = 2;
                        }
                    }
                    
                }
            }

        });

    }

    
	public void OnPointerEnter(PointerEventData eventData)
	{
    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void SetData(Texture2D texture,int itemindex,int count,int _Gem)
    {
        ItemRawImage.gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.SetNativeSize();

        num.text =count.ToString();
        Gem = _Gem;
        var iteminfo = Globals.GetItemInfo(itemindex);
        useItem = new ClientUserItem(iteminfo, count);
        // If the constructed item carries no Info, the info looked up by index is set on it
        // directly.
        if (useItem?.Info == null)
        {
            useItem.Info = iteminfo;
        }
    }
    public void SetData(Texture2D texture,ClientUserItem item, int _Gem, int type)
    {
        ItemRawImage.gameObject.SetActive(true);
        ItemRawImage.texture = texture;
        ItemRawImage.SetNativeSize();
        Gem = _Gem;
        useItem= item;
        num.text = item.Count.ToString();
        StuffSynthesis stuff = GameScene.Game.UIForgeBox.uiForge.UISynthesis.stuffSyntheses.FirstOrDefault(a => a.Index == item.Index);
        StuffSynthesis = stuff;
        // Green marks an entry whose Lock1 and Lock2 are both non-zero. No matching entry, or
        // either lock at 0, gives white.
        if (StuffSynthesis != null && StuffSynthesis.Lock1!=0&& StuffSynthesis.Lock2!=0)
        {
            Item.GetComponent<Image>().color = Color.green;
        }
        else
        {
            Item.GetComponent<Image>().color = Color.white;
        }
    }
}
