/*
 * Shows a first-charge gift prefab inside an invisible, fixed window and tears the prefab down
 * when the window is disposed.
 */
using Client.Controls;
using Client.UserModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiRechargeDialog : DXWindow
{
    public override WindowType Type => WindowType.None;

    public override bool CustomSize => true;

    public override bool AutomaticVisiblity => true;

    public RechargeGiftBag RechargeGift;

    protected override void Awake()
    {
        base.Awake();
        this.gameObject.name = "UiRecharge";
        this.HasTitle = false;
        this.HasFooter = false;
        this.HasTopBorder = false;
        this.TitleLabel.Visible = false;
        this.Opacity = 0f;
        this.AllowResize = false;
        this.Movable = false;
        this.CloseButton.Visible = false;
        var dialog = Object.Instantiate(Resources.Load("Prefabs/UIFirstCharge") as GameObject);
        dialog.transform.SetParent(this.transform);
        dialog.transform.localPosition = Vector3.zero;
        // GetComponent returns null if the prefab root has no RechargeGiftBag, and Dispose then
        // skips destroying the instance.
        RechargeGift = dialog.GetComponent<RechargeGiftBag>();
    }

    private void Start()
    {
        // Unity runs Start after Awake, so the frame settings above are already applied here.
        this.ClearDrawEdges();
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Destroys the prefab instance on a disposing call, then clears the field so this happens
        // once.
        if (disposing && RechargeGift != null)
        {
            Object.Destroy(RechargeGift.gameObject);
            RechargeGift = null;
        }
    }
}
