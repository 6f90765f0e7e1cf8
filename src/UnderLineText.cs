// Draws a line under or through a Text (e.g. a struck-out old price).
using UnityEngine;
using UnityEngine.UI;

public class UnderLineText : MonoBehaviour
{
    public UnderLineType underLineType;
    public Text linkText;
    private Image line;

    public void CreateUnderLine()
    {
        if (linkText == null) return;
        // The line is made once and reused, so calling again after the text changes restyles it.
        if (line == null)
        {
            line = new GameObject("UnderLine").AddComponent<Image>();
            line.transform.SetParent(linkText.transform, false);
        }
        line.color = linkText.color;
        // The width follows the text's rendered width rather than its rect, at a height of 1.
        line.rectTransform.sizeDelta = new Vector2(linkText.preferredWidth, 1);
        // Center places the line at the text's local origin; Bottom moves it down half the font
        // size, e.g. fontSize 24 gives y = -12.
        line.transform.localPosition = underLineType == UnderLineType.Center ? Vector3.zero : new Vector3(0, -linkText.fontSize / 2f, 0);
    }
}
