/*
 * Sets up a fixed-size, non-movable, semi-transparent window titled "选择服务器" and, on Awake,
 * instantiates a prefab from Resources as its child, keeping that prefab's ChoiceServer component.
 * Disposing destroys that child and clears the reference.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Controls;
/// <summary>
/// 选服窗口
/// </summary>
public class ChoiceServerDialog : DXWindow
{
    public ChoiceServer choiceServer;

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

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "ChoiceServerDialog";
        TitleLabel.Text = "选择服务器";
        Opacity = 0.7f;
        // Colour channels are scaled from the 0–255 range to Unity's 0–1 range.
        BackColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
        ForeColour = new Color(16 / 255f, 8 / 255f, 8 / 255f);
        Movable = false;
        DrawTexture = true;
        Size = new Vector2Int(604, 436);
        IsControl = false;

        var obj = Instantiate(Resources.Load("Prefabs/ChoiceServer") as GameObject);
        // Parenting to this window makes the prefab follow it.
        obj.transform.SetParent(transform);
        obj.transform.localPosition = new Vector3(2, -33, 0);
        choiceServer = obj.GetComponent<ChoiceServer>();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The child is destroyed only when disposing is true.
        if (disposing)
        {
            if (choiceServer != null)
            {
                Destroy(choiceServer.gameObject);
                // Clearing the field makes a repeated Dispose skip the destroy.
                choiceServer = null;
            }
        }
    }
}
