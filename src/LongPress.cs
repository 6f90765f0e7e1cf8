/*
 * Turns a press-and-hold on the voice button into a clip recording limited by a countdown. Once
 * the pointer has been held longer than Ping seconds, Update shows the countdown and calls Timing
 * every frame. Timing ticks once per second from 10, starts recording on the first tick and stops
 * it when the count reaches 0. Releasing after the Ping threshold stops recording unless Timing
 * already did, and IsOver prevents a second stop.
 */
using Client.Scenes;
using GME;
using SingleInstance;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 语音按钮长按效果
/// </summary>
public class LongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float Ping = 0f;
    private float LastTime = 0f;
    private float time = 10f;
    private float nexttime = 1;
    private bool IsStart = false;
    public Text timetext;
    void Update()
    {
        if (IsStart && LastTime > 0 && Ping > 0 && Time.time - LastTime > Ping)
        {
            //说话
            GameScene.Game.ChatContentBox.Room.DownCountImage.gameObject.SetActive(true);
            GameScene.Game.ChatContentBox.Room.DownCountText.gameObject.SetActive(true);
            Timing();
        }
        else
        {
            GameScene.Game.ChatContentBox.Room.DownCountImage.gameObject.SetActive(false);
            time = 10f;
            nexttime = 1;
        }
    }

    public void Press(bool bStart)
    {
        IsStart = bStart;
        if (bStart)
        {
            LastTime = Time.time;
            return;
        }
        else
        {
            // A release within Ping seconds never reached Timing, so no recording was started and
            // nothing is stopped.
            if (Time.time - LastTime < Ping)
            {    
                UnityEngine.Debug.LogError("2222222222222");
            }
            else
            {
                UnityEngine.Debug.LogError("11111111");
                if (!IsOver)
                {
                    VoIPRecResult();
                    IsOver = true;
                }
                
            }
        }
        LastTime = 0;
    }
    public void OnPointerDown(PointerEventData eventData) => Press(true);
    public void OnPointerUp(PointerEventData eventData) => Press(false);
    bool IsOver = false;
    void Timing()
    {
        if (time <= 0)
        {
            GameScene.Game.ChatContentBox.Room.DownCountImage.gameObject.SetActive(false);
            return;
        }
        // nexttime is an absolute Time.time value, and its reset to 1 is already in the past. The
        // first tick, 10 to 9, therefore fires on the first Timing frame and recording starts
        // immediately.
        if (Time.time >= nexttime)
        {
            IsOver = false;
            time -= 1;
            timetext.text = time.ToString();
            nexttime = Time.time + 1;

            // The count is tested through its text, where 9f prints as 9 and 0f as 0. This gives
            // at most nine one-second ticks of recording before the stop at 0.
            if (timetext.text == "9")
            {
                VoIPRecStart();
            }
            if (timetext.text == "0")
            {
                VoIPRecResult();
                IsOver = true;
            }
        }
        
    }

    private void VoIPRecStart()
    {
        MonoSingleInstanceDontDestroy<GMESDKManager>.instance.StartRecord();
        Debug.LogError("录音开始");
        MonoSingleInstanceDontDestroy<GMESDKManager>.instance.currentChatMode = GameScene.Game.ChatContentBox.Mode;
    }

    private void VoIPRecResult()
    {
        MonoSingleInstanceDontDestroy<GMESDKManager>.instance.StopRecord();
        Debug.LogError("录音结束");
    }
}
