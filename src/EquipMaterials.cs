/*
 * Holds references to two Text labels, NameText and NumText; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipMaterials : UnityEngine.MonoBehaviour
{
	public Text NameText;

	public Text NumText;
}
