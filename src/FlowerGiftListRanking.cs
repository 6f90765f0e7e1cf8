/*
 * Renders one row of the flower ranking. SetData shows the place sprite and, from place 4 onward,
 * the place number. It then looks up the player who holds this place: a found player shows name
 * and points, and an empty place shows the points needed to enter the list. The row's rewards are
 * parsed from the reward's item string and drawn as prize icons from the Prguse library.
 */
using Client.Envir;
using Library;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FlowerGiftListRanking : MonoBehaviour
{
    public Text Name;

    public Text Integral;

    public Text condition;

    public Text NoText;

    public Image NoImage;

    public List<FlowerListRewardPrize> flowerListRewardPrizes = new List<FlowerListRewardPrize>();
    private string nametext;

    MirLibrary library;

    private void Awake()
    {
    }

    public void SetData(Sprite _NoSprite, FlwoerContine info, List<FlowerListRanking> flwoers, FlowerListReward flowerList)
    {
        CEnvir.LibraryList.TryGetValue(LibraryFile.Prguse, out library);
        NoImage.sprite = _NoSprite;
        if (info.Top > 3)
        {
            // Places 4 to 9 move the number to x 42. Places 10 and above keep their current x,
            // which is never reset, so a reused cell can keep x 42.
            if (info.Top > 3 && info.Top < 10)
            {
                NoText.GetComponent<RectTransform>().localPosition = new Vector3(42, NoText.GetComponent<RectTransform>().localPosition.y);
            }
            NoText.gameObject.SetActive(true);
            NoText.text = info.Top.ToString();
        }
        else
        {
            NoText.gameObject.SetActive(false);
        }

        bool IsCharacter = false;
        // Takes the first ranking entry whose Ranking equals this row's Top, or null when nobody
        // holds that place.
        FlowerListRanking Ranks = flwoers.FirstOrDefault(rank => rank.Ranking == info.Top);
        if (Ranks == null)
        {
            IsCharacter = false;
        }
        else
        {
            IsCharacter = true;
            nametext = Ranks.Name;
        }
        if (IsCharacter)
        {
            Name.text = $"名称：<color=yellow>" + Ranks.Name + "</color>";
            Integral.text = $"积分：{Ranks.Num}";
            Name.gameObject.SetActive(true);
            Integral.gameObject.SetActive(true);
            condition.gameObject.SetActive(false);
        }
        else
        {
            // For example, a Num of 100 shows that 100 points are needed to enter the list. The
            // Name label's visibility is left as it was.
            condition.text = $"达到<color=green>{info.Num}积分</color>即可上榜";
            Name.text = $"名称：虚位拟待";
            Integral.gameObject.SetActive(false);
            condition.gameObject.SetActive(true);
        }

        // Here the item string splits items on ',' rather than the ';' used for shop offers, with
        // ':' still separating key and value.
        Helpers.Constitute(ref flowerListRewardPrizes, Helpers.instance.GetItem(flowerList.ItemIndex, ",", ":").Count, false);
        int Length = 0;
        foreach (var item in Helpers.instance.GetItem(flowerList.ItemIndex, ",", ":"))
        {
            Library.SystemModels.ItemInfo itemInfo = Globals.GetItemInfo(item.Key);
            int image = itemInfo.Image;
            // Items with the Gold effect use image 120 instead of their own Image index, as in the
            // shop offers.
            if (itemInfo.Effect == ItemEffect.Gold)
            {
                image = 120;
            }
            // Length counts the parsed pairs, so the nth pair fills the nth prize cell.
            flowerListRewardPrizes[Length].SetData(library.CreateImage(image, ImageType.Image).Image, item.Key, item.Value);
            Length++;
        }
    }
}
