// Stands in for the Image and label Text that each button of a Unity prefab carries (a prefab lists this component to give its buttons them).
using UnityEngine;
using UnityEngine.UI;

namespace Client.Controls
{
    public sealed class ButtonImages : MonoBehaviour
    {
        private void Awake()
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                if (button.GetComponent<Image>() == null) button.gameObject.AddComponent<Image>();
                if (button.GetComponentInChildren<Text>(true) == null)
                    new GameObject("Text").AddComponent<Text>().transform.SetParent(button.transform, false);
            }
        }
    }
}
