/*
 * Builds the server chooser. Init creates one area entry per key in ServerDataManager's server
 * dictionary and selects the first one. Selecting an area calls CreateServer with that area's list
 * and dims every area sprite. Both content heights are recomputed from item counts so the scroll
 * views fit.
 */
using Client;
using Client.Scenes;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChoiceServer : MonoBehaviour
{
    public RectTransform ServerAreaContent;
    public RectTransform ServerContent;
    [HideInInspector]
    public Sprite liangSprite;
    [HideInInspector]
    public Sprite anSptite;
    
    public List<ServerAreaItem> serverAreaItems = new List<ServerAreaItem>();
    public List<ServerItem> serverItems = new List<ServerItem>();
    private void Awake()
    {
        // ServerAreaItem gives the selected area liangSprite; ChanegAreaItemSpite gives every area
        // anSptite.
        liangSprite = Resources.Load<Sprite>("UI/background/ui_quliang");
        anSptite = Resources.Load<Sprite>("UI/background/ui_quan");
    }

    public void Init()
    {
        CreateServerArea();
    }

    private void CreateServerArea()
    {
        Dictionary<string, List<ServerData>> temp = SingleInstance.SingleInstance<ServerDataManager>.instance.servers;
        // Called with the area count before the entries are indexed by position.
        Helpers.Constitute(ref serverAreaItems, temp.Count, false);
        int index = 0;
        foreach (var item in temp)
        {
            serverAreaItems[index].Init(item.Key, item.Value);
            index++;
        }

        // Entries beyond the dictionary's size are hidden through Reset.
        for (int i = index; i < serverAreaItems.Count; i++)
        {
            serverAreaItems[i].Reset();
        }

        // Clicking the first area in code fills the server list immediately. With no areas,
        // nothing is selected.
        if (temp.Keys.Count > 0)
        {
            serverAreaItems[0].ButtonOnClick();
        }
        
        int a = temp.Count;
        // Each row takes 32, with 16 between rows and 24 of padding. For example, three areas give
        // 96 + 32 + 24 = 152.
        ServerAreaContent.sizeDelta = new Vector2(ServerAreaContent.sizeDelta.x, 32 * a + 16 * (a - 1) + 24);
    }

    public void ChanegAreaItemSpite()
    {
        for (int i = 0; i < serverAreaItems.Count; i++)
        {
            serverAreaItems[i].myImage.sprite = anSptite;
        }
    }

    public void CreateServer(List<ServerData> serverDatas)
    {
        var temp = serverDatas;
      
        Helpers.Constitute(ref serverItems, temp.Count, false);

        for (int i = 0; i < serverItems.Count; i++)
        {
            if (i < temp.Count)
            {
                serverItems[i].Init(temp[i]);
            }
            else
            {
                serverItems[i].Reset();
            }
        }
        // Servers sit two to a row, so the row count rounds up. Five servers give 3 rows and a
        // height of 144 + 40 + 24 = 208.
        int a = (int)System.Math.Ceiling(temp.Count/2f);

        ServerContent.sizeDelta = new Vector2(ServerContent.sizeDelta.x, 48 * a + 20 * (a - 1) + 24);
    }

}
