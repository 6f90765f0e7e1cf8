/*
 * Shows a block of tip text in a scroll view, either passed in directly or downloaded from a URL,
 * and resizes the scroll content to fit the text.
 */
using Client.Envir;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Tips : MonoBehaviour
{
    public Text TipsText;
    public RectTransform Content;
    public ScrollRect ScrollRect;

    public void Show(string Text)
    {
        TipsText.text = Text;
        // Forces layout now so the text's size reflects the new string before it is read.
        LayoutRebuilder.ForceRebuildLayoutImmediate(TipsText.GetComponent<RectTransform>());
        // Content height becomes text height plus 10, e.g. 200 gives 210; width is kept.
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, TipsText.GetComponent<RectTransform>().sizeDelta.y + 10);
    }

    //加载文本文件
    public void ShowTips(string url)
    {
        // The download runs as a coroutine, so the text changes on a later frame.
        StartCoroutine(ReadText(url));
    }

    //获取数据
    IEnumerator ReadText(string url)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();
            // On a request error, only a log line is written and the previous text stays.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                yield break;
            }
            TipsText.text = www.downloadHandler.text;
            LayoutRebuilder.ForceRebuildLayoutImmediate(TipsText.GetComponent<RectTransform>());
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, TipsText.GetComponent<RectTransform>().sizeDelta.y + 10);
        }
    }
}
