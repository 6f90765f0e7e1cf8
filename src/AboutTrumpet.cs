/*
 * Hides its own panel when the confirm button is clicked, so it works as a dismissible notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutTrumpet : MonoBehaviour
{
    public Button ConfirmButton;

    void Awake()
    {
        ConfirmButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
