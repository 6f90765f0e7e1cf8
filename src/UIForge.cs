/*
 * Drives a forge window with six tab buttons: each Open method lights its own tab, shows its own
 * sub-panel, hides the other five, sets the tip and window title, then refills a shared right-hand
 * list of equipmentItems. That list is filled by index from cells gathered into itemCell: worn
 * gear from the character box, inventory items of one type, gems filtered by stat, or an
 * item-index list for synthesis. UIGemInlay calls back into these fill methods through
 * GameScene.Game.UIForgeBox.uiForge as its steps change. Mouse presses over the window are
 * forwarded to the map control's button state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Library.SystemModels;
using Client.Envir;
using Client.Views.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Controls;
using Library.Network;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Client.Scenes.Views.Halls;
using Client.Views;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Client.Controls;
using Client.Envir;
using ILRuntime.Runtime;
using Library;
using Library.Network;
using Library.Network.ClientPackets;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIForge : MonoBehaviour,IPointerMoveHandler,IPointerDownHandler,IPointerUpHandler
{
    public Button IntensifyBtn;
    private Image IntensifyImage;
    public Button BaptizeBtn;
    private Image BaptizeImage;
    public Button CompountBtn;
    private Image CompountImage;
    public Button InlayBtn;
    private Image InlayImage;
    public Button RecostBtn;
    private Image RecostImage;
    public Button SynthesisBtn;
    private Image SynthesisImage;
    /// <summary>
    /// Lit and dimmed tab sprites, loaded from Resources in Awake; every tab button's Image is
    /// switched between these two.
    /// </summary>
    [HideInInspector] public Sprite liangSprite;
    [HideInInspector] public Sprite anSptite;
    public UIEquipIntensify UIEquipIntensify;
    public UIEquipBaptize UIEquipBaptize;
    public UICompount UICompount;
    public UIGemInlay UIGemInlay;
    public UIRecost UIRecost;
    public UISynthesis UISynthesis;

    public Text Tips;
    /// <summary>
    /// The currently open tab, set first in each Open method before any panel or list work.
    /// </summary>
    public ForgeType forgeType;
    /// <summary>
    /// Right-hand display entries, filled by index; entry i shows itemCell[i], and entries beyond
    /// the gathered cells stay reset.
    /// </summary>
    public List<EquipmentItem> equipmentItems = new List<EquipmentItem>();
    /// <summary>
    /// Scratch list of source cells rebuilt by each fill method; its order decides which display
    /// entry each item lands in.
    /// </summary>
    private List<DXItemCell> itemCell = new List<DXItemCell>();
    /// <summary>
    /// Image library for item icons, looked up once in Awake; every fill method draws icons from
    /// it.
    /// </summary>
    public MirLibrary library;
    public void OnPointerMove(PointerEventData eventData)
    {
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Any other button press leaves the map control's button state unchanged.
        if (eventData.button == PointerEventData.InputButton.Right) //按下的是右键
        {
            if (GameScene.Game != null)
            {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    /// <summary>
    /// Any button release, not only the right one, sets the state to Middle.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
        {
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }

    void Awake()
    {
        // Both sprites must exist before OnEnable runs, since every Open method assigns them.
        liangSprite = Resources.Load<Sprite>("UI/background/ui_quliang");
        anSptite = Resources.Load<Sprite>("UI/background/ui_quan");

        IntensifyImage = IntensifyBtn.GetComponent<Image>();
        BaptizeImage = BaptizeBtn.GetComponent<Image>();
        CompountImage = CompountBtn.GetComponent<Image>();
        InlayImage = InlayBtn.GetComponent<Image>();
        RecostImage = RecostBtn.GetComponent<Image>();
        SynthesisImage = SynthesisBtn.GetComponent<Image>();

        CEnvir.LibraryList.TryGetValue(LibraryFile.GameInter1, out library);

        IntensifyBtn.onClick.AddListener(OpenEquipIntensify);
        BaptizeBtn.onClick.AddListener(OpenEquipBaptize);
        CompountBtn.onClick.AddListener(OpenCompount);
        InlayBtn.onClick.AddListener(OpenGemInlay);
        RecostBtn.onClick.AddListener(OpenRecost);
        SynthesisBtn.onClick.AddListener(OpenSynthesis);

        // Runs in Awake, so it happens before OnEnable opens the first tab and starts filling
        // equipmentItems by index.
        Helpers.Constitute(ref equipmentItems, 49, false);
    }

    /// <summary>
    /// Each time the window is shown it returns to the intensify tab with a freshly gathered
    /// right-hand list.
    /// </summary>
    void OnEnable()
    {
        OpenEquipIntensify();
        IntensifyImage.sprite = liangSprite;
    }

    /// <summary>
    /// Dims every tab; callers set the active tab's sprite afterwards, so the order of these two
    /// steps decides which tab looks selected.
    /// </summary>
    private void InitImageSprite()
    {
        IntensifyImage.sprite = anSptite;
        BaptizeImage.sprite = anSptite;
        CompountImage.sprite = anSptite;
        InlayImage.sprite = anSptite;
        RecostImage.sprite = anSptite;
        SynthesisImage.sprite = anSptite;
    }

    /// <summary>
    /// Gathers worn equipment from the character box and shows it on the right; the intensify,
    /// baptize, inlay and recost tabs all use it. It also dims all tabs, so callers must relight
    /// their tab after calling it.
    /// </summary>
    public void InitRightBag()
    {
        InitImageSprite();
        // Cleared and every entry reset first, so items from a previous tab or filter never remain
        // on screen.
        itemCell.Clear();
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            equipmentItems[i].ResetItem();
        }
        foreach (DXItemCell dxItemCell in GameScene.Game.CharacterBox.Grid)
        {
            // Empty grid cells, or cells whose item has no Info, are skipped.
            if( dxItemCell.Item!= null &&dxItemCell.Item.Info !=null)
            {
                ItemType itemType = dxItemCell.Item.Info.ItemType;
                // Only these seven item types are listed; any other worn item, such as a bracelet,
                // stays off the right side.
                if(itemType == ItemType.Helmet||
                   itemType == ItemType.Necklace||
                   itemType == ItemType.Armour||
                   itemType == ItemType.Weapon||
                   itemType == ItemType.Shoes||
                   itemType == ItemType.Belt||
                   itemType == ItemType.Ring)
                {
                    itemCell.Add(dxItemCell);
                }
            }
        }
        // Cells beyond the number of display entries are dropped: with 10 entries and 12 matching
        // cells, the last 2 are not shown.
        for (int i = 0; i < itemCell.Count; i++)
        {
            if (i < equipmentItems.Count)
            {
                // Slot and GridType are kept with each entry, so a later UpdateItem or selection
                // can find the original cell again.
                equipmentItems[i].SetData(library.CreateImage(itemCell[i].Item.Info.Image, ImageType.Image).Image,itemCell[i].Item.strengthenLevel,itemCell[i].Slot,itemCell[i].GridType,itemCell[i].Item.Info.Index);
            }
        }
    }

    /// <summary>
    /// Fills the right side for the synthesis tab from p.UserItemList rather than from grids. Each
    /// value is cast to int and resolved through Globals.GetItemInfo, and its list position i is
    /// passed to SetSynthesis. itemCell is left as it was.
    /// </summary>
    public void InitRightBagSynthesis(EquipSynthesis p)
    {
        InitImageSprite();
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            equipmentItems[i].ResetItem();
        }

        for (int i = 0; i < p.UserItemList.Count; i++)
        {
            if (i < equipmentItems.Count)
            {
                ItemInfo itemInfo = Globals.GetItemInfo((int)p.UserItemList[i]);
                equipmentItems[i].SetSynthesis(library.CreateImage(itemInfo.Image, ImageType.Image).Image, itemInfo.Index,i);
            }
        }
    }

    /// <summary>
    /// Matches display entries by both Slot and GridType, since the same slot number can occur in
    /// different grids, and refreshes only the strengthen level. Every matching entry is updated,
    /// and no entry changes when none match.
    /// </summary>
    public void UpdateItem(UpdateItem update)
    {
        foreach (var e in equipmentItems)
        {
            if (e.Slot == update.Slot&&e.gridType == update.Grid)
            {
                e.ChangeData(update.Item.strengthenLevel);
            }
        }
    }


    private void OpenEquipIntensify()
    {
        // Each Open method follows the same order: set forgeType, switch panels, set texts, refill
        // the right side, reset the panel, then light its own tab last so the dimming in the fill
        // step does not undo it.
        forgeType = ForgeType.Intensify;
        UIEquipIntensify.gameObject.SetActive(true);
        UIEquipBaptize.gameObject.SetActive(false);
        UICompount.gameObject.SetActive(false);
        UIGemInlay.gameObject.SetActive(false);
        UIRecost.gameObject.SetActive(false);
        UISynthesis.gameObject.SetActive(false);

        Tips.text = "点击装备进行装备强化";
        // Only this tab checks UIForgeBox for null; the other Open methods read its TitleLabel
        // directly.
        if (GameScene.Game.UIForgeBox != null)
        {
            GameScene.Game.UIForgeBox.TitleLabel.Text = "装备强化";
        }

       
        
        InitRightBag();
        UIEquipIntensify.ResetPanel();
        IntensifyImage.sprite = liangSprite;
    }

    private void OpenEquipBaptize()
    {
        forgeType = ForgeType.Baptize;
        UIEquipIntensify.gameObject.SetActive(false);
        UIEquipBaptize.gameObject.SetActive(true);
        UICompount.gameObject.SetActive(false);
        UIGemInlay.gameObject.SetActive(false);
        UIRecost.gameObject.SetActive(false);
        UISynthesis.gameObject.SetActive(false);

        Tips.text = "点击装备进行装备洗练";

        GameScene.Game.UIForgeBox.TitleLabel.Text = "装备洗练";
        InitRightBag();
        UIEquipBaptize.ResetPanel();
        BaptizeImage.sprite = liangSprite;
    }

    private void OpenCompount()
    {
        forgeType = ForgeType.Compount;
        UIEquipIntensify.gameObject.SetActive(false);
        UIEquipBaptize.gameObject.SetActive(false);
        UICompount.gameObject.SetActive(true);
        UIGemInlay.gameObject.SetActive(false);
        UIRecost.gameObject.SetActive(false);
        UISynthesis.gameObject.SetActive(false);

        Tips.text = "点击宝石图标放入宝石";
        GameScene.Game.UIForgeBox.TitleLabel.Text = "宝石合成";

        // Lists inventory gems instead of worn gear. SetRightBagType does not dim the tabs, so
        // InitImageSprite is called here before the compount tab is lit.
        SetRightBagType(ItemType.Gem);
        UICompount.ResetPanel();
        InitImageSprite();
        CompountImage.sprite = liangSprite;
    }

    private void OpenGemInlay()
    {
        forgeType = ForgeType.Inlay;
        UIEquipIntensify.gameObject.SetActive(false);
        UIEquipBaptize.gameObject.SetActive(false);
        UICompount.gameObject.SetActive(false);
        UIGemInlay.gameObject.SetActive(true);
        UIRecost.gameObject.SetActive(false);
        UISynthesis.gameObject.SetActive(false);

        Tips.text = "点击装备进行宝石镶嵌";
        GameScene.Game.UIForgeBox.TitleLabel.Text = "宝石镶嵌";

        // Entering inlay always starts at the equipment-picking step with OpenGemIndex set to -1,
        // the same values the inlay panel's equipment button sets.
        InitRightBag();
        GameScene.Game.UIForgeBox.uiForge.UIGemInlay.OpenGemIndex = -1;
        GameScene.Game.UIForgeBox.uiForge.UIGemInlay.currentStep = GemInlayStep.ClickEquip;
        UIGemInlay.ResetPanel();
        InlayImage.sprite = liangSprite;
    }

    private void OpenRecost()
    {
        // This tab stores ForgeType.RecostBtn, not a value named after the panel.
        forgeType = ForgeType.RecostBtn;
        UIEquipIntensify.gameObject.SetActive(false);
        UIEquipBaptize.gameObject.SetActive(false);
        UICompount.gameObject.SetActive(false);
        UIGemInlay.gameObject.SetActive(false);
        UIRecost.gameObject.SetActive(true);
        UISynthesis.gameObject.SetActive(false);

        Tips.text = "点击装备进行装备重铸";
        GameScene.Game.UIForgeBox.TitleLabel.Text = "装备重铸";

        InitRightBag();
        UIRecost.ResetPanel();
        RecostImage.sprite = liangSprite;
    }


    private void OpenSynthesis()
    {
        forgeType = ForgeType.Synthesis;
        UIEquipIntensify.gameObject.SetActive(false);
        UIEquipBaptize.gameObject.SetActive(false);
        UICompount.gameObject.SetActive(false);
        UIGemInlay.gameObject.SetActive(false);
        UIRecost.gameObject.SetActive(false);
        UISynthesis.gameObject.SetActive(true);

        Tips.text = "点击装备进行装备合成";

        GameScene.Game.UIForgeBox.TitleLabel.Text = "装备合成";
        // The right side is not filled here; the synthesis list is shown by InitRightBagSynthesis.
        // Only the NPC button request keyed "@_EQUPSYNTHESIS" is queued.
        CEnvir.Enqueue(new NPCButton() { Key = "@_EQUPSYNTHESIS" });
        InitImageSprite();
        UISynthesis.ResetPanel();
        SynthesisImage.sprite = liangSprite;
    }

    /// <summary>
    /// Lists every inventory item of one exact ItemType, showing its name and its count as text. It
    /// is used for gems on the compount tab and for Adornment items at the inlay hole step. Tab
    /// sprites are left as they are.
    /// </summary>
    public void SetRightBagType(ItemType itemType)
    {
        itemCell.Clear();
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            equipmentItems[i].ResetItem();
        }
        foreach (var dxItemCell in GameScene.Game.InventoryBox.Grid.Grid)
        {
            if(dxItemCell.Item != null && dxItemCell.Item.Info != null)
            {
                if (dxItemCell.Item.Info.ItemType == itemType)
                {
                    itemCell.Add(dxItemCell);
                }
            }
        }

        for (int i = 0; i < itemCell.Count; i++)
        {
            if (i < equipmentItems.Count)
            {
                equipmentItems[i].SetOtherItem(library.CreateImage(itemCell[i].Item.Info.Image, ImageType.Image).Image, itemCell[i].Slot,itemCell[i].GridType,itemCell[i].Item.Info.ItemName,itemCell[i].Item.Count.ToString());
            }
        }
    }

    /// <summary>
    /// Lists inventory gems for inlay, keeping a gem only if its Stats contain a key that fits
    /// typeName. typeName is one of the labels that UIGemInlay's ReturnTypeName produces. A
    /// typeName that fits no case adds nothing, so the right side is left empty after the reset.
    /// </summary>
    public void SetGemInlayType(string typeName)
    {
        itemCell.Clear();
        for (int i = 0; i < equipmentItems.Count; i++)
        {
            equipmentItems[i].ResetItem();
        }
        foreach (var dxItemCell in GameScene.Game.InventoryBox.Grid.Grid)
        {
            if (dxItemCell.Item != null && dxItemCell.Item.Info != null)
            {
                if (dxItemCell.Item.Info.ItemType == ItemType.Gem )
                {
                    switch (typeName)
                    {
                        case "生命" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxHP))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                        case "魔法" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxMana))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                        case "物理防御" :
                        {
                            // Defence, attack and magic groups accept a gem holding either the Max
                            // or the Min stat of the pair.
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxAC)||
                                dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MinAC))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "魔法防御" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxMR)||
                                dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MinMR))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                        case "破坏" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxDC) ||
                                dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MinDC))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "自然" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxMC) ||
                                dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MinMC) 
                                )
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "灵魂" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MaxSC) ||
                                dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.MinSC))
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "准确" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.Accuracy) )
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "敏捷" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.Agility) )
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "攻速" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.AttackSpeed) )
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                            case "反伤" :
                        {
                            if (dxItemCell.Item.Info.Stats.Values.ContainsKey(Stat.ReflectDamage) )
                            {
                                itemCell.Add(dxItemCell);
                            }
                        }
                            break;
                    }
                }
            }
        }
        // Same index mapping and truncation as the other fill methods, showing name and stack
        // count for each gem.
        for (int i = 0; i < itemCell.Count; i++)
        {
            if (i < equipmentItems.Count)
            {
                equipmentItems[i].SetOtherItem(library.CreateImage(itemCell[i].Item.Info.Image, ImageType.Image).Image, itemCell[i].Slot,itemCell[i].GridType,itemCell[i].Item.Info.ItemName,itemCell[i].Item.Count.ToString());
            }
        }
    }
}
