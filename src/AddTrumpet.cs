/*
 * Dialog that sends the typed text to the WindowsSDKPanel singleton's AddTrumpet, together with
 * that singleton's UserID, and then hides itself. Cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using SingleInstance;

public class AddTrumpet : MonoBehaviour
{
    public InputField AddTrumpetTextBox;
    public Image AddTrumpetImage;
    public Button CancelButton;
    public Button ConfirmButton;
    void Awake()
    {
        CancelButton.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });

        ConfirmButton.onClick.AddListener(() =>
        {
            MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.AddTrumpet(MonoSingleInstanceDontDestroy<WindowsSDKPanel>.instance.UserID, AddTrumpetTextBox.text);
            this.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The placeholder image is checked every frame and is visible only while the box is unfocused
    /// and empty, so it disappears once the user clicks in or leaves text behind.
    /// </summary>
    void Update()
    {
        if (AddTrumpetTextBox.isFocused)
        {
            AddTrumpetImage.gameObject.SetActive(false);
        }
        else if (AddTrumpetTextBox.text != string.Empty)
        {
            AddTrumpetImage.gameObject.SetActive(false);
        }
        else
        {
            AddTrumpetImage.gameObject.SetActive(true);
        }
    }
}
