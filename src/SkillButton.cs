/*
 * A skill slot that counts down a cooldown every frame, showing the seconds left and a shrinking
 * fill. Holding it for over a second opens the magic box.
 */
using Client.Scenes;
using Client.UserModels;
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    public RawImage iconImage;
    public Image cdImage;
    public Image numImage;
    public Text NumText;
    public Text CooldownText;
    public Button myBtn;
    public Text setting;
    [HideInInspector] public object Tag;
    /// <summary>
    /// The seconds of cooldown remaining, while times is the full length it is divided by for the
    /// fill.
    /// </summary>
    [HideInInspector] public float cd;
    [HideInInspector] public float times;
    [HideInInspector] public bool isCoolDown;
    [HideInInspector] public bool isPress;

    /// <summary>
    /// How long the button has been held, reset whenever it is not pressed.
    /// </summary>
    float m_t;

    void Awake()
    {
        var trigger = EventTriggerListener.Add(this.transform);
        trigger.onPointerDown += delegate (UnityEngine.EventSystems.PointerEventData e)
        {
            isPress = true;
        };
        trigger.onPointerUp += delegate (UnityEngine.EventSystems.PointerEventData e)
        {
            isPress = false;
        };
    }

    private void Update()
    {
        if (isCoolDown)
        {
            cd -= UnityEngine.Time.deltaTime;
            // Shows the remaining seconds rounded up by truncating and adding one, so 2.3 becomes
            // 3.
            CooldownText.text = ((int)(cd % 60) + 1).ToString();
            cdImage.fillAmount = cd / times;
            if (cd <= 0f)
            {
                isCoolDown = false;
                cdImage.fillAmount = 0;
                CooldownText.gameObject.SetActive(false);
            }
        }

        if (isPress)
        {
            m_t += Time.deltaTime;
            if (m_t > 1.0f)
            {
                // Clearing isPress here makes the hold fire only once per press and restarts the
                // timer on the next frame.
                isPress = false;
                GameScene.Game.MagicBox.Visible = true;
            }
        }
        else
        {
            m_t = 0;
        }

    }

    void OnDestroy()
    {
        numImage = null;
        iconImage = null;
        cdImage = null;
        NumText = null;
        CooldownText = null;
        Tag = null;
    }

}
