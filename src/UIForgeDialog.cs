/*
 * Wraps a prefab-built forge panel in a titled, semi-transparent window. Closing the window clears
 * each filled equipment slot and resets the six forge sub-panels, so the next opening starts
 * empty. Clicking the window brings it in front of its siblings.
 */
using Client.Controls;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIForgeDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => false;

    public override bool AutomaticVisiblity => true;

    public UIForge uiForge;

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);

        // Reset happens only on hide and relies on uiForge having been set in Awake.
        if (!Visible)
        {
            for (int i = 0; i < uiForge.equipmentItems.Count; i++)
            {
                // Empty slots are skipped; only slots holding an item are reset.
                if (!uiForge.equipmentItems[i].IsEmpty)
                {
                    uiForge.equipmentItems[i].ResetItem();
                }
            }
            uiForge.UIEquipIntensify.ResetPanel();
            uiForge.UIEquipBaptize.ResetPanel();
            uiForge.UICompount.ResetPanel();
            uiForge.UIGemInlay.ResetPanel();
            uiForge.UIRecost.ResetPanel();
            uiForge.UISynthesis.ResetPanel();

        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UIForgeDialog";

        this.TitleLabel.Text = "装备强化";
        this.Opacity = 0.8f;
        // Channels are byte values scaled into Unity's 0–1 range, e.g. 16/255 ≈ 0.063 and 8/255 ≈
        // 0.031, giving a near-black tint.
        this.BackColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f);
        this.ForeColour = new Color(16.0f / 255.0f, 8.0f / 255.0f, 8.0f / 255.0f);
        this.Movable = false;
        this.DrawTexture = true;
        this.Size= new Vector2Int(804, 456);
        this.IsControl = false;

        var dialog = Object.Instantiate(Resources.Load("Prefabs/UIForge") as GameObject);
        dialog.transform.SetParent(this.transform);
        dialog.transform.localPosition = new Vector3(2, -33, 0);
        uiForge = dialog.GetComponent<UIForge>();
    }

    public override void OnMouseDown(PointerEventData e)
    {
        base.OnMouseDown(e);
        // In Unity UI the last sibling is drawn on top, so a click raises this window above the
        // others under the same parent.
        this.transform.SetAsLastSibling();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the whole prefab instance, not only its component, then clears the field so a
        // later dispose does nothing.
        if (disposing && uiForge != null)
        {
            Object.Destroy(uiForge.gameObject);
            uiForge = null;
        }
    }
}
