/*
 * Holds two Text labels, attribute and value; SetData does nothing.
 */
using Library;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentAttribute : UnityEngine.MonoBehaviour
{
	public void SetData()
	{
	}

	public Text attribute;

	public Text value;
}
