/*
 * On-screen joystick: a press shows the stick at the touch point, a drag turns the knob offset
 * into a clockwise angle from straight up for the map control, and a release hides and recenters
 * it. While pressed it sets the map button to Right. Release sets it to Middle, frees mouse
 * control and moves the guide from step 8 to step 9.
 */
using Client.Controls;
using Client.DataModels;
using Client.Envir;
using Client.Models;
using Client.Scenes;
using Client.UserModels;
using Library;
using Library.Maps;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControlKey : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{

    /// <summary>
    /// The whole stick, moved to the press point on down and back to the dialog centre on up.
    /// </summary>
    public GameObject m_Joy;
    /// <summary>
    /// The largest knob offset in UI units, and also the divisor that scales the offset to a length
    /// of at most 1.
    /// </summary>
    public float maxRadius = 100;

    private RectTransform upperSprite;
    public Image buttonImage;
    public Image bgImage;

    public bool isDrag;

    /// <summary>
    /// 半径
    /// </summary>
    private float mRadius;

    /// <summary>
    /// 移动方向
    /// </summary>
    private Vector2 vector2Move = Vector2.zero;
    private float angle;

    // Use this for initialization
    void Start()
    {
        isDrag = false;
        upperSprite = buttonImage.rectTransform;
        // Both images start fully transparent, so the stick stays invisible until pressed.
        buttonImage.color = new Color(1, 1, 1, 0);
        bgImage.color = new Color(1, 1, 1, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The knob follows the pointer by adding up frame deltas, then is clamped to the circle of
        // maxRadius.
        upperSprite.anchoredPosition += eventData.delta;
        upperSprite.anchoredPosition = Vector2.ClampMagnitude(upperSprite.anchoredPosition, maxRadius);
        vector2Move = upperSprite.anchoredPosition / maxRadius;
        // SignedAngle counts counter-clockwise as positive, so negating it gives a clockwise angle
        // from up: dragging right gives 90, and dragging left gives -90, which wraps to 270.
        angle = -Vector2.SignedAngle(new Vector2(0, 1), vector2Move);
        if (angle < 0)
        {
            angle = 360 + angle;
        }
        if (GameScene.Game != null)
        {
            // While dragging, the joystick's dialog takes mouse control and the map gets the
            // current angle, and the monster and guide boxes are hidden.
            DXControl.MouseControl = GameScene.Game.ControlKeyBox;
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            GameScene.Game.MapControl.ControlKeyAngle = angle;
            GameScene.Game.MonsterBox.IsHarvest = false;
            GameScene.Game.MonsterBox.Visible = false;
            GameScene.Game.GuideBox.Visible = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_Joy.transform.localPosition = new Vector3(eventData.position.x, eventData.position.y - GameScene.Game.ControlKeyBox.Size.y, 0);
        buttonImage.color = new Color(1, 1, 1, 1);
        bgImage.color = new Color(1, 1, 1, 1);
        isDrag = true;
        if (GameScene.Game != null)
        {
            GameScene.Game.ControlKeyBox.transform.SetAsLastSibling();
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonImage.color = new Color(1, 1, 1, 0);
        bgImage.color = new Color(1, 1, 1, 0);
        upperSprite.anchoredPosition = Vector2.zero;
        // Parks the stick back at the box's resting offset of half its width and minus half its
        // height.
        m_Joy.transform.localPosition = new Vector3(GameScene.Game.ControlKeyBox.Size.x / 2, -GameScene.Game.ControlKeyBox.Size.y / 2, 0);
        isDrag = false;
        if (GameScene.Game != null)
        {
            DXControl.MouseControl = null;
            // Restores the map button from Right to Middle and releases mouse control.
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
        if (GameScene.Game.GuideBox.Index == 8)
        {
            GameScene.Game.GuideBox.Index = 9;
            GameScene.Game.GuideBox.Visible = true;
        }
    }

}
