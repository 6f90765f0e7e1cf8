/*
 * Shows a recharge panel from a prefab in a titled, semi-transparent window and asks that panel to
 * refresh each time the window becomes visible; hiding does nothing extra.
 */
using Client.Controls;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPrepaidDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => false;

    public override bool AutomaticVisiblity => true;

    public UIPrepaid uIPrepaid;

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // Returns early when the panel is absent, as after Dispose has cleared the field.
        if (uIPrepaid == null)
        {
            return;
        }
        if (Visible)
        {
            // Refreshing on each show, not once in Awake, keeps the content current for every
            // opening.
            uIPrepaid.ShowPrepaid();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UIPrepaidDialog";

        this.TitleLabel.Text = "充值";
        this.Opacity = 0.7f;
        // Byte channel values over 255 map into Unity's 0–1 colour range, e.g. 16/255 ≈ 0.063.
        this.BackColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f);
        this.ForeColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f);
        this.Movable = false;
        this.DrawTexture = true;
        this.Size = new Vector2Int(694, 421);
        this.IsControl = false;

        var dialog = Object.Instantiate(Resources.Load("Prefabs/UIPrepaid") as GameObject);
        dialog.transform.SetParent(this.transform);
        dialog.transform.localPosition = new Vector3(2, -33, 0);
        uIPrepaid = dialog.GetComponent<UIPrepaid>();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // Raising to last sibling draws this window above the others under the same parent.
        this.transform.SetAsLastSibling();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the prefab instance on a disposing call, then clears the field so this happens
        // once.
        if (disposing && uIPrepaid != null)
        {
            Object.Destroy(uIPrepaid.gameObject);
            uIPrepaid = null;
        }
    }
}
