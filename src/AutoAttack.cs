/*
 * A button that toggles the user's AutoAttack flag and shows an effect object matching the flag.
 * Its pointer handlers record a right-button press on MapControl.MapButtons and set it back to
 * Middle on release.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using static Client.Scenes.GameScene;

public class AutoAttack : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    public Button myButton;
    public GameObject effect;
    private void Awake()
    {
        effect.SetActive(false);
        myButton.onClick.AddListener(()=>
        {
            // Flips the flag and passes the new value to SetEffect, so the effect always matches
            // the flag after a click.
            Client.Scenes.GameScene.Game.User.AutoAttack = !Client.Scenes.GameScene.Game.User.AutoAttack;
            SetEffect(Client.Scenes.GameScene.Game.User.AutoAttack);
        });
    }

    public void SetEffect(bool show)
    {
        effect.SetActive(show);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right && Game != null)
            Game.MapControl.MapButtons = PointerEventData.InputButton.Right;        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Middle is written on every release whatever button was pressed, but only when Game
        // exists.
        if (Game != null)
            Game.MapControl.MapButtons = PointerEventData.InputButton.Middle;
    }
}
