/*
 * Builds an untitled, borderless, fixed 300 by 200 window that hosts a Tips prefab loaded from
 * Resources. IsShow and Visible mirror each other: setting IsShow changes Visible, and a Visible
 * change writes IsShow back. Hiding also empties the tip text.
 */
using Client.Controls;
using Client.Envir;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITips : DXWindow
{
    public Tips Tips;
    private bool _IsShow;
    public bool IsShow
    {
        get { return _IsShow; }
        set
        {
            // Returning on an unchanged value ends the round trip between this setter and
            // OnVisibleChanged, which writes IsShow again when Visible changes.
            if (_IsShow == value) return;

            bool OldValue = _IsShow;
            _IsShow = value;
            OnIsShowChanged(OldValue, value);
        }
    }
    public event EventHandler<EventArgs> IsShowChanged;
    public void OnIsShowChanged(bool oValue, bool nValue)
    {
        // Before Awake has created Tips, the flag still changes but Visible is left alone and
        // IsShowChanged is not raised.
        if (Tips == null) return;
        if (nValue)
        {
            Visible = true;
        }
        else
        {
            Visible = false;
            // Emptying the text on hide means the next show starts with no leftover tip.
            Tips.TipsText.text = "";
        }
        IsShowChanged?.Invoke(this, EventArgs.Empty);
    }

    public override Client.UserModels.WindowType Type
    {
        get { return Client.UserModels.WindowType.None; }
    }

    public override bool CustomSize
    {
        get { return false; }
    }

    public override bool AutomaticVisiblity
    {
        get { return true; }
    }

    public override void OnVisibleChanged(bool oValue, bool nValue)
    {
        base.OnVisibleChanged(oValue, nValue);
        // Skips syncing IsShow while Tips is unset, such as during base.Awake.
        if (Tips == null) return;
        if (!this.Visible)
        {
            IsShow = false;
        }
        else
        {
            IsShow = true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "UITips";
        HasTitle = false;
        HasFooter = false;
        HasTopBorder = false;
        TitleLabel.Visible = false;

        // Both colours are RGB 16, 8, 8 written in Unity's 0 to 1 range.
        BackColour = new Color(16f / 255f, 8f / 255f, 8f / 255f);
        ForeColour = new Color(16f / 255f, 8f / 255f, 8f / 255f);

        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(300, 200);

        GameObject TipObject = GameObject.Instantiate(Resources.Load("Prefabs/Tip") as GameObject);
        TipObject.transform.SetParent(transform);
        TipObject.transform.localPosition = new Vector3(2f, 0f, 0f);
        // Tips is taken from the clone, so the window and the prefab instance share its text
        // component.
        Tips = TipObject.GetComponent<Tips>();
        Tips.TipsText.text = "";
    }
}
