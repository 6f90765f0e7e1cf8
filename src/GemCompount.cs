/*
 * Shows a gem icon and name label; SetData shows and fills them, while ResetData hides the icon
 * and clears the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemCompount : UnityEngine.MonoBehaviour
{
	public void SetData(Texture2D texture, string name)
	{
		this.GemImage.texture = texture;
		this.GemImage.gameObject.SetActive(true);
		this.GemName.text = name;
	}

	public void ResetData()
	{
		this.GemImage.gameObject.SetActive(false);
		this.GemName.text = "";
	}

	public RawImage GemImage;

	public Text GemName;
}
