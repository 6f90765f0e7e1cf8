/*
 * Builds the flower-gift screen from a SelectFlowerGiftList packet. Init fills the title and the
 * owned and gifted counts, a vertical ranking list, and a list of players who can receive gifts.
 * Each ranking row gets a sprite chosen by its Top value and the reward at the same index in
 * RewardsList. The buttons either queue requests for a new batch of players and for the gift
 * record, or open the record and player-search views. ChangeCharacter fills the player cells from
 * a list, and Update clears Game.MouseItem when a touch begins.
 */
using Client.Controls;
using Client.Envir;
using static Client.Scenes.GameScene;
using Library.Network.ClientPackets;
using Library.Network.ServerPackets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FlowerGiftList : MonoBehaviour
{
    public Text Title;

    public Text NumText;

    public Button Changebatch;

    public Button GiftRecordButton;

    public Button SearchforPlayers;

    public SearchforPlayersView SearchforPlayersView;

    public GiftRecordViwe GiftRecordViwe;
    public List<FlowerGiftListRanking> flowerGiftListRankings = new List<FlowerGiftListRanking>();
    public List<FlowerGiftListCharacter> flowerGiftListCharacters = new List<FlowerGiftListCharacter>();

    public RectTransform RankContent;

    private Sprite NO1;
    private Sprite NO2;
    private Sprite NO3;
    private Sprite Rank;

    private void Awake()
    {
        // The rank sprites are loaded once: Rank1 to Rank3 for the first three places and Rank4
        // for every other place.
        NO1 = Resources.Load<Sprite>("UI/FlowerList/Rank1");
        NO2 = Resources.Load<Sprite>("UI/FlowerList/Rank2");
        NO3 = Resources.Load<Sprite>("UI/FlowerList/Rank3");
        Rank = Resources.Load<Sprite>("UI/FlowerList/Rank4");
        Changebatch.onClick.AddListener(() =>
        {
            CEnvir.Enqueue(new Changebatch());
        });

        GiftRecordButton.onClick.AddListener(() =>
        {
            // The record request is queued and the record view opened in the same click.
            CEnvir.Enqueue(new GiftRecordFlowe());
            GiftRecordViwe.gameObject.SetActive(true);
        });

        SearchforPlayers.onClick.AddListener(() =>
        {
            SearchforPlayersView.gameObject.SetActive(true);
        });
    }

    public void Init(Library.Network.ServerPackets.SelectFlowerGiftList p)
    {
        Title.text = p.Title;
        NumText.text = $"已拥有的{p.Item}：{p.Num}个\t\t\t\t已赠送：{p.GiftedNum}个";
        // Both pools are sized to the packet's list lengths before any cell receives data.
        Helpers.Constitute(ref flowerGiftListRankings, p.FlwoerContineList.Count, true);
        Helpers.Constitute(ref flowerGiftListCharacters, p.CharacterList.Count, true);
        // Each rank row is 96 units high, so 10 entries give a content height of 960. The width is
        // left as it was.
        RankContent.sizeDelta = new Vector2(RankContent.sizeDelta.x, 96 * p.FlwoerContineList.Count);
        for (int index = 0; index < p.FlwoerContineList.Count; index++)
        {
            // Top values 1, 2 and 3 get their own sprites. Any other value, including 0, falls to
            // the default case and gets Rank.
            switch (p.FlwoerContineList[index].Top)
            {
                case 1:
                    // RewardsList is read by row index rather than by Top, so it needs at least as
                    // many entries as FlwoerContineList.
                    flowerGiftListRankings[index].SetData(NO1, p.FlwoerContineList[index], p.RankingList, p.RewardsList[index]);
                    break;
                case 2:
                    flowerGiftListRankings[index].SetData(NO2, p.FlwoerContineList[index], p.RankingList, p.RewardsList[index]);
                    break;
                case 3:
                    flowerGiftListRankings[index].SetData(NO3, p.FlwoerContineList[index], p.RankingList, p.RewardsList[index]);
                    break;
                default:
                    flowerGiftListRankings[index].SetData(Rank, p.FlwoerContineList[index], p.RankingList, p.RewardsList[index]);
                    break;
            }
        }
        ChangeCharacter(p.CharacterList);
    }

    public void ChangeCharacter(List<Library.FlowerGiftListCharacter> characters)
    {
        // The pool built in Init must hold at least characters.Count cells, because cells are
        // addressed by the same index.
        for (int index = 0; index < characters.Count; index++)
        {
            flowerGiftListCharacters[index].SetData(characters[index]);
        }
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (Game.MouseItem != null)
                {
                    Game.MouseItem = null;
                }
            }
        }
    }
}
