/*
 * Renders one reward row: the rank text plus one PrizeItem per entry in a ';'-separated list of
 * id:count pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Controls;
using Library;
using Client.Scenes;
using Client.Scenes.Views;
using Client.Models;
using System.Linq;
using Client.Envir;


public class HonourPrizeNode : MonoBehaviour
{
    public Text rewaed;
    public List<PrizeItem> prizeItems = new List<PrizeItem>();

    public void SetHonourData(string _reward, string rank)
    {
        rewaed.text = rank;
        // "101:5;202:1" yields Init(101, "5") and Init(202, "1"). An empty part, such as one after
        // a trailing ';', has no ':', so its item is reset and hidden.
        var split = _reward.Split(new char[] { ';' }, StringSplitOptions.None);
        // More items are requested only when there are too few; surplus items left from a longer
        // earlier list are reset and hidden by the loop.
        if (prizeItems.Count < split.Length)
        {
            Helpers.Constitute(ref prizeItems, split.Length, false);
        }
        for (int i = 0; i < prizeItems.Count; i++)
        {
            if (i < split.Length)
            {
                var _reward_split = split[i].Split(new char[] { ':' }, StringSplitOptions.None);
                if (_reward_split.Length == 2)
                {
                    int index = -10;
                    // A non-numeric id becomes -1, which PrizeItem.Init treats as nothing to look
                    // up while still showing the count.
                    if (!int.TryParse(_reward_split[0], out index))
                    {
                        index = -1;
                    }
                    prizeItems[i].Init(index, _reward_split[1]);
                    prizeItems[i].gameObject.SetActive(true);
                }
                else
                {
                    prizeItems[i].ResetData();
                    prizeItems[i].gameObject.SetActive(false);
                }
            }
            else
            {
                prizeItems[i].ResetData();
                prizeItems[i].gameObject.SetActive(false);
            }
        }
    }
}
