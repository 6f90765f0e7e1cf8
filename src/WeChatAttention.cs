/*
 * Panel component whose close button hides the WeChat attention box, and whose pointer presses set
 * the map control's button state.
 */
using Client.Scenes;
using Client.Scenes.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class WeChatAttention : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Button CloseButton;

    void Awake()
    {
        CloseButton.onClick.AddListener(() => {
            GameScene.Game.WeChatAttentionBox.Visible = false;
        });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a right press records anything. Left and middle presses leave the map state alone.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (GameScene.Game != null)
            {
                GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Right;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameScene.Game != null)
        {
            // Any release, whatever the button, resets the state to Middle.
            GameScene.Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
        }
    }
}
