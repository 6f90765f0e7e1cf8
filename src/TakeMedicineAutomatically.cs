/*
 * Sets up the auto-use potion panel. On start it fills the HP potion, MP potion and return-city
 * slots from item indices stored in Config, giving each its icon, the total count held across all
 * inventory stacks and a label built from a threshold and the item name. Its three buttons open
 * SelectDrugBox on the matching list, and Init redraws a single slot from a texture, count and
 * size the caller supplies. Inventory lookups go through GameScene.Game, so it must start after
 * the game scene exists.
 */
using Client.Envir;
using Client.Scenes;
using Library;
using Library.SystemModels;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TakeMedicineAutomatically : MonoBehaviour
{
    public Slider BloodDrugSlider;
    public Slider BlueMedicineSlider;
    public Slider ReturnCitySlider;

    public Text BloodDrugText;
    public Text BlueMedicineText;
    public Text ReturnCityText;

    public Text BloodDrugNumText;
    public Text BlueMedicineNumText;
    public Text ReturnCityNumText;

    /// <summary>
    /// These names are used by Init's labels, while Start uses the looked-up item's own name
    /// instead.
    /// </summary>
    public string BloodDrug;
    public string BlueMedicine;
    public string ReturnCity;

    public Button BloodDrugBtn;
    public Button BlueMedicineBtn;
    public Button ReelButton;

    public RawImage BloodDrugRawImage;
    public RawImage BlueMedicineRawImage;
    public RawImage ReturnCityRawImage;
    /// <summary>
    /// The image library fetched in Start, from which all three slot icons are cut.
    /// </summary>
    public MirLibrary library;

    // Start is called before the first frame update
    void Start()
    {
        // Icons for the slots come from the ChrSel library, looked up once per start.
        CEnvir.LibraryList.TryGetValue(LibraryFile.ChrSel, out library);
        // An index of 0 or less means no HP potion is configured, leaving that slot as the prefab
        // set it.
        if (Config.BloodDrugIndex > 0)
        {
            MirImage image = null;
            var item = Globals.ItemInfoList.FirstOrDefault(a => a.Index == Config.BloodDrugIndex);
            // The icon rect is sized to the image's own pixel width and height before it is shown.
            image = library.CreateImage(item.Image, ImageType.Image);
            BloodDrugRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(image.Width, image.Height);
            BloodDrugRawImage.gameObject.SetActive(true);
            BloodDrugRawImage.texture = image.Image;
            var count = 0;
            // Sums every inventory stack whose item is the configured one and carries an HP stat,
            // so stacks of 5 and 3 give 8; empty cells are skipped.
            for (int i = 0; i < Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
            {
                if (Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i] != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.Stats.Values.ContainsKey(Stat.HP) && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info == item)
                {
                    count += (int)Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                }
            }
            BloodDrugNumText.text = count.ToString();
            // The threshold here comes from Config.BloodDrugSlider, not from the slider control.
            BloodDrugText.text = "HP低于" + Config.BloodDrugSlider + "%自动使用" + item.ItemName;
        }
        if (Config.BlueMedicineIndex > 0)
        {
            MirImage image = null;
            var item = Globals.ItemInfoList.FirstOrDefault(a => a.Index == Config.BlueMedicineIndex);
            image = library.CreateImage(item.Image, ImageType.Image);
            BlueMedicineRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(image.Width, image.Height);
            BlueMedicineRawImage.gameObject.SetActive(true);
            BlueMedicineRawImage.texture = image.Image;
            var count = 0;
            for (int i = 0; i < Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
            {
                // Same tally as the HP slot, but it requires an MP stat.
                if (Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i] != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info.Stats.Values.ContainsKey(Stat.MP) && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info == item)
                {
                    count += (int)Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                }
            }
            BlueMedicineNumText.text = count.ToString();
            BlueMedicineText.text = "MP低于" + Config.BlueMedicineSlider + "%自动使用" + item.ItemName;
        }
        if (Config.ReturnCityIndex > 0)
        {
            MirImage image = null;
            var item = Globals.ItemInfoList.FirstOrDefault(a => a.Index == Config.ReturnCityIndex);
            image = library.CreateImage(item.Image, ImageType.Image);
            ReturnCityRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(image.Width, image.Height);
            ReturnCityRawImage.gameObject.SetActive(true);
            ReturnCityRawImage.texture = image.Image;
            var count = 0;
            for (int i = 0; i < Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid.Length; i++)
            {
                // Return-city items are matched on the item alone, with no stat check.
                if (Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i] != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item != null && Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Info == item)
                {
                    count += (int)Client.Scenes.GameScene.Game.InventoryBox.Grid.Grid[i].Item.Count;
                }
            }
            ReturnCityNumText.text = count.ToString();
            // This label reads the on-screen slider's value rather than a Config field.
            ReturnCityText.text = "HP低于" + ReturnCitySlider.value + "%自动使用" + item.ItemName;
        }

        // Each button opens the selection box and fills it with the matching kind of item.
        BloodDrugBtn.onClick.AddListener(() =>
        {
            GameScene.Game.SelectDrugBox.Visible = true;
            GameScene.Game.SelectDrugBox.CreateBloodDrug();
        });
        BlueMedicineBtn.onClick.AddListener(() =>
        {
            GameScene.Game.SelectDrugBox.Visible = true;
            GameScene.Game.SelectDrugBox.CreateBlueMedicine();
        });
        ReelButton.onClick.AddListener(() =>
        {
            GameScene.Game.SelectDrugBox.Visible = true;
            GameScene.Game.SelectDrugBox.CreateCityReel();
        });
    }

    /// <summary>
    /// Redraws one slot from caller-supplied data: the icon texture, the held count and the icon
    /// size. The label uses the slot's current slider value and the stored name field, so that name
    /// should be set before calling. None and unknown values change nothing.
    /// </summary>
    public void Init(Texture2D texture, int count, int width, int height, SelectDrug selectDrug)
    {
        switch (selectDrug)
        {
            case SelectDrug.BloodDrug:
                BloodDrugRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                BloodDrugRawImage.gameObject.SetActive(true);
                BloodDrugRawImage.texture = texture;
                BloodDrugNumText.text = count.ToString();
                BloodDrugText.text = "HP低于" + BloodDrugSlider.value + "%自动使用" + BloodDrug;
                break;
            case SelectDrug.BlueMedicine:
                BlueMedicineRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                BlueMedicineRawImage.gameObject.SetActive(true);
                BlueMedicineRawImage.texture = texture;
                BlueMedicineNumText.text = count.ToString();
                BlueMedicineText.text = "MP低于" + BlueMedicineSlider.value + "%自动使用" + BlueMedicine;
                break;
            case SelectDrug.ReturnCity:
                ReturnCityRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                ReturnCityRawImage.gameObject.SetActive(true);
                ReturnCityRawImage.texture = texture;
                ReturnCityNumText.text = count.ToString();
                ReturnCityText.text = "HP低于" + ReturnCitySlider.value + "%自动使用" + ReturnCity;
                break;
            case SelectDrug.None:
                break;
            default:
                break;
        }
    }
}
