/*
 * Shows the flower gift history in two modes, gifts sent and gifts received. Each of the two tab
 * buttons enqueues its own request packet and swaps the highlight sprites. Setdata later fills
 * text rows from a GiftRecordFlower packet, with IsGiftRecord choosing the sent or received title
 * and wording. The content area is hidden in Awake until data arrives, and it is hidden again when
 * a packet has no records.
 */
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GiftRecordViwe : MonoBehaviour
{

	public Button GiftRecordButton;
	public Button ReceiveButton;
	public Button CloseButton;

	public Text Title;
	public List<Text> Description;
	public RectTransform Content;

	[HideInInspector]
	private Sprite GiftRecordNoSelected;
	[HideInInspector]
	private Sprite GiftRecordSelected;

	private void Awake()
	{
		GiftRecordNoSelected = Resources.Load<Sprite>("UI/FlowerList/GiftRecordNoSelected");
		GiftRecordSelected = Resources.Load<Sprite>("UI/FlowerList/GiftRecordSelected");

		CloseButton.onClick.AddListener(() =>
		{
			this.gameObject.SetActive(false);
		});
		ReceiveButton.onClick.AddListener(() =>
		{
			CEnvir.Enqueue(new Library.Network.ClientPackets.RewardRecordFlower());
			ReceiveButton.GetComponent<Image>().sprite = GiftRecordSelected;
			GiftRecordButton.GetComponent<Image>().sprite = GiftRecordNoSelected;
		});
		GiftRecordButton.onClick.AddListener(() =>
		{
			CEnvir.Enqueue(new Library.Network.ClientPackets.GiftRecordFlowe());
			ReceiveButton.GetComponent<Image>().sprite = GiftRecordNoSelected;
			GiftRecordButton.GetComponent<Image>().sprite = GiftRecordSelected;
		});

		// Hidden at start; Setdata shows it once records arrive.
		Content.gameObject.SetActive(false);
	}

	public void Setdata(GiftRecordFlower p)
	{
		Content.gameObject.SetActive(true);

		if (p.IsGiftRecord)
		{
			Title.text = "赠送记录";
			Helpers.Constitute(ref Description, p.GiftRecords.Count);
			// Height is 20 units for each record after the first, so five records give 80.
			Content.sizeDelta = new Vector2(Content.sizeDelta.x, 20 * (p.GiftRecords.Count - 1));

			// An empty list hides the content and returns before the text loop.
			if (p.GiftRecords.Count == 0)
			{
				Content.gameObject.SetActive(false);
				return;
			}
			else
			{
				Content.gameObject.SetActive(true);
			}

			for (var i = 0; i < p.GiftRecords.Count; i++)
			{
				Description[i].text = $"您赠送给{p.GiftRecords[i].Name}{p.GiftRecords[i].ItemName}*{p.GiftRecords[i].Num}";
			}
		}
		else
		{
			// Received records use the same layout; only the title and the order of name and item
			// in the sentence differ.
			Title.text = "获赠记录";
			Helpers.Constitute(ref Description, p.GiftRecords.Count);
			Content.sizeDelta = new Vector2(Content.sizeDelta.x, 20 * (p.GiftRecords.Count - 1));

			if (p.GiftRecords.Count == 0)
			{
				Content.gameObject.SetActive(false);
				return;
			}
			else
			{
				Content.gameObject.SetActive(true);
			}

			for (var i = 0; i < p.GiftRecords.Count; i++)
			{
				Description[i].text = $"{p.GiftRecords[i].Name}赠送给您{p.GiftRecords[i].ItemName}*{p.GiftRecords[i].Num}";
			}
		}
	}
}
