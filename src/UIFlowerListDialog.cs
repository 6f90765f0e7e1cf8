/*
 * Hosts a prefab-built flower panel inside a window whose own frame is hidden, and puts that panel
 * back on its first tab whenever the window is shown or hidden. Awake applies the frame settings,
 * instantiates the prefab and keeps its FlowerList component, which OnVisibleChanged and Dispose
 * then use.
 */
using Client.Controls;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFlowerListDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => false;

    public override bool AutomaticVisiblity => true;

    public FlowerList FlowerList;

    /// <summary>
    /// Runs on every visibility change, in both directions, so the panel reopens on the flower list
    /// tab rather than on whichever tab was last used.
    /// </summary>
    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        if (FlowerList != null)
        {
            // Only the flower list view stays active; the other two lists and the gift list's
            // record and player search sub-views are switched off.
            FlowerList.FlowList.gameObject.SetActive(true);
            FlowerList.FlowerGiftList.gameObject.SetActive(false);
            FlowerList.FloristList.gameObject.SetActive(false);
            FlowerList.FlowerGiftList.GiftRecordViwe.gameObject.SetActive(false);
            FlowerList.FlowerGiftList.SearchforPlayersView.gameObject.SetActive(false);
            // Button sprites are set to match: the flower button gets the selected sprite, the
            // other two get the unselected one.
            FlowerList.FlowerButton.GetComponent<Image>().sprite = FlowerList.FlowerSelected;
            FlowerList.FlowerGiftListButton.GetComponent<Image>().sprite = FlowerList.NotFlowerSelected;
            FlowerList.FloristButton.GetComponent<Image>().sprite = FlowerList.NotFlowerSelected;

        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UIFlowerListDialog";

        this.Movable = false;
        this.HasTitle = false;
        this.HasFooter = false;
        this.HasTopBorder = false;
        this.TitleLabel.Visible = false;
        this.CloseButton.Visible = false;
        this.DrawTexture = false;
        this.Opacity = 0f;
        // Zero opacity together with no texture, title, footer, top border or close button leaves
        // the window frame invisible, so the prefab supplies what the user sees.
        this.Size = new Vector2Int(900, 480);

        var dialog = Object.Instantiate(Resources.Load("Prefabs/FlowerList") as GameObject);
        dialog.transform.SetParent(this.transform);
        // Set after parenting, so the offset is local to this window rather than a world position.
        dialog.transform.localPosition = new Vector3(-12, 2, 0);
        FlowerList = dialog.GetComponent<FlowerList>();
    }

    private void Start()
    {
        // Unity calls Start after Awake, so this runs once the frame settings above are in place.
        this.ClearDrawEdges();
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Cleanup runs only on a disposing call, and only once, because the field is cleared
        // afterwards.
        if (disposing && FlowerList != null)
        {
            Object.Destroy(FlowerList);
            FlowerList = null;
        }
    }
}
