/*
 * Shows one attribute row. The string overload hides the icon and replaces the text; the texture
 * overload shows the icon and appends "+value", so call the string overload first.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecostAttribute : MonoBehaviour
{
    public RawImage icon;
    public Text value;

    public void SetData(string _value)
    {
        icon.gameObject.SetActive(false);
        value.text = _value;
    }
    public void SetData(Texture2D texture, int _value)
    {
        icon.gameObject.SetActive(true);
        icon.texture = texture;
        value.text = value.text +string.Format("+{0}", _value);
    }
}
