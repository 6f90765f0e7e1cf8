/*
 * Scrolls broadcast messages across a marquee bar. AddMsg queues each message three times, with
 * its colour in a parallel queue, and starts the Scrolling coroutine if it is not already running.
 * Scrolling takes one text and colour pair at a time and slides the text from the right edge to
 * minus its width over 10 seconds. It hides the box once the queue is empty. Both queues always
 * grow and shrink together, so their pairs stay aligned.
 */
using Client.Envir;
using Client.Scenes;
using DG.Tweening;
using Library;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewPaoma : MonoBehaviour {
    public Text PaomaText;
    public RectTransform Paoma;
    Queue<string> m_MsgQueue;
    Queue<Color> m_ColorQueue;
    /// <summary>
    /// Set inside the coroutine when a message starts and cleared when the queue runs dry, so only
    /// one Scrolling runs at a time.
    /// </summary>
    bool isScrolling;

    private void Awake() {
        PaomaText.text = "";
        m_MsgQueue = new Queue<string>();
        m_ColorQueue = new Queue<Color>();
    }

    public Color SetColor(MessageType type) {
        // Color.clear is only a starting value, since every case, including default (white),
        // assigns a colour.
        Color color = Color.clear;
        switch (type) {
            case MessageType.Local:
                color = Config.LocalTextColour;
                break;
            case MessageType.Shout:
                color = Config.ShoutTextColour;
                break;
            case MessageType.Group:
                color = Config.GroupTextColour;
                break;
            case MessageType.Global:
                color = Config.GlobalTextColour;
                break;
            case MessageType.Hint:
                color = Config.HintTextColour;
                break;
            case MessageType.System:
                color = Config.SystemTextColour;
                break;
            case MessageType.Announcement:
                color = Config.AnnouncementTextColour;
                break;
            case MessageType.WhisperIn:
                color = Config.WhisperInTextColour;
                break;
            case MessageType.WhisperGMIn:
                color = Config.GMWhisperInTextColour;
                break;
            case MessageType.WhisperOut:
                color = Config.WhisperOutTextColour;
                break;
            case MessageType.Loot:
                color = Config.GainsTextColour;
                break;
            case MessageType.Observer:
                color = Config.ObserverTextColour;
                break;
            case MessageType.Guild:
                color = Config.GuildTextColour;
                break;
            default:
                color = Color.white;
                break;
        }
        return color;
    }

    public void AddMsg(string _str, MessageType type) {
        GameScene.Game.ViewPaomaBox.Visible = true;
        Color msgColor = SetColor(type);
        // The three copies scroll one after another, taking 30 seconds per message. Messages added
        // during scrolling wait behind the ones already queued.
        m_MsgQueue.Enqueue(_str);
        m_MsgQueue.Enqueue(_str);
        m_MsgQueue.Enqueue(_str);
        m_ColorQueue.Enqueue(msgColor);
        m_ColorQueue.Enqueue(msgColor);
        m_ColorQueue.Enqueue(msgColor);
        // StartCoroutine runs Scrolling up to its first yield, which sets isScrolling first, so a
        // second AddMsg in the same frame returns here.
        if (isScrolling) {
            return;
        }
        StartCoroutine(Scrolling());
    }

    IEnumerator Scrolling() {
        int showTimes = 0;//每个消息显示的次数
        while (m_MsgQueue.Count > 0) {
            float scrollDuration = 10;//完成一条消息显示动画的时
            // The inner loop runs once per dequeued entry, and the repeats come from the three
            // queued copies.
            showTimes = 1;
            string msg = m_MsgQueue.Dequeue();
            PaomaText.color = m_ColorQueue.Dequeue();
            PaomaText.text = msg;
            // preferredWidth is read after the new text is set, so the end position matches this
            // message's width.
            float t_width = PaomaText.preferredWidth;
            Vector3 pos = PaomaText.rectTransform.localPosition;
            isScrolling = true;
            while (showTimes > 0) {
                // Each pass restarts at the box's width on x and keeps the current y.
                PaomaText.rectTransform.localPosition = new Vector3(GameScene.Game.ViewPaomaBox.Size.x, pos.y);
                PaomaText.rectTransform.DOLocalMoveX(-t_width, scrollDuration).SetEase(Ease.Linear);
                // The wait equals the tween duration, so the next message starts only after this
                // movement ends.
                yield return new WaitForSeconds(scrollDuration);
                showTimes--;
            }
            yield return null;
        }
        isScrolling = false;
        // The box is hidden only after every queued copy has scrolled.
        GameScene.Game.ViewPaomaBox.Visible = false;
    }
}
