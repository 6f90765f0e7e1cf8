/*
 * Drives one gem-hole cell in the gem-inlay UI. A hole is in one of three states: locked, unlocked
 * and empty, or holding a gem. ResetItem, SetAttributeData and SetStoneData set the isUnlock and
 * isAddGem flags plus index and OpenType. OnButtonClick reads those values to choose an action on
 * the shared Game.UIForgeBox.uiForge state. SetStoneData appends to the text that SetAttributeData
 * wrote, so it is meant to follow it.
 */
using UnityEngine;
using UnityEngine.UI;
using static Client.Scenes.GameScene;
using Client.Scenes;
using Client.Controls;
using UnityEngine.EventSystems;
using Client.Envir;
using Library.Network.ClientPackets;
using Library;

public class GenItem : MonoBehaviour
{
    /// <summary>
    /// Added at runtime to the background image's object in Awake, so the whole background becomes
    /// the click target.
    /// </summary>
    private Button myButton;
    public Sprite closeLock;
    public Sprite openLock;
    public Image bgImage; 
    public RawImage iconImage;
    public Text level;
    public Text attribute;
    /// <summary>
    /// Text colour for unlocked holes; ResetItem switches the text to red instead.
    /// </summary>
    private Color color = new Color(9f/255f,225f/255f,39f/255f,255f/255f);
    private bool isUnlock;
    private int index;
    private bool isAddGem;
    /// <summary>
    /// Holds the attribute text given to SetAttributeData. It is passed to SetGemInlayType when an
    /// empty unlocked hole is clicked, and it is empty while the hole is locked.
    /// </summary>
    private string OpenType;
    private void Awake()
    {
        myButton = bgImage.gameObject.AddComponent<Button>();
        myButton.onClick.AddListener(OnButtonClick);
        isUnlock = false;
        isAddGem = false;
        OpenType = "";
    }


   public void SetAttributeData(string _attribute,int _index)
    {
        bgImage.sprite = openLock;
        bgImage.GetComponent<RectTransform>().sizeDelta = new Vector2(57.5f, 49f);
        attribute.text = _attribute;
        attribute.color = color;
        index = _index;
        isUnlock = true;
        OpenType = _attribute;
    }

    public void SetStoneData(Texture2D texture,int _level,int addStat)
    {
        iconImage.texture = texture;
        level.text = string.Format("Lv.{0}", _level);
        iconImage.gameObject.SetActive(true);
        isAddGem = true;
        // Appends rather than replaces, so a second call without ResetItem or SetAttributeData in
        // between adds a second "+n" suffix.
        attribute.text = attribute.text + string.Format("+{0}", addStat);
    }

    public void ResetItem(int _index)
    {
        bgImage.sprite = closeLock;
        bgImage.GetComponent<RectTransform>().sizeDelta = new Vector2(51.5f, 49f);
        iconImage.gameObject.SetActive(false);
        attribute.text = "未解锁";
        attribute.color = Color.red;
        level.text = "";
        index = _index;
        OpenType = "";
        isUnlock = false;
        isAddGem = false;
    }

    private void OnButtonClick()
    {
        // Set before branching, so every click marks this hole as the current one, whichever
        // action follows.
        Game.UIForgeBox.uiForge.UIGemInlay.OpenGemIndex = index;
        if (isUnlock)
        {

            if (isAddGem)//关闭宝石
            {
                DXMessageBox box = DXManager.InitObject<DXMessageBox>();
                box.message = "是否取下该宝石!";
                box.caption = "提示";
                box.buttons = DXMessageBoxButtons.YesNo;
                box.YesButton.Label.Text = "确定";
                // The handler reads index and the inlay's gridType and Slot when Yes is pressed,
                // not when the box opens, so a reset in between changes what is sent.
                box.YesButton.MouseClick += (o, e1) =>
                {
                    CEnvir.Enqueue(new removeGem
                    {
                        GridType = Game.UIForgeBox.uiForge.UIGemInlay.gridType,
                        Slot = Game.UIForgeBox.uiForge.UIGemInlay.Slot,
                        holeSlot = index
                    });
                };
                box.NoButton.Label.Text = "取消";
            }
            else
            {
                Game.UIForgeBox.uiForge.SetGemInlayType(OpenType);
                Game.UIForgeBox.uiForge.UIGemInlay.currentStep = GemInlayStep.ClickGem;
                Game.UIForgeBox.uiForge.Tips.text = "点击宝石图标进行镶嵌";
            }
        }else//镶嵌装备孔
        { 
            Game.UIForgeBox.uiForge.SetRightBagType(ItemType.OpenHole);
            Game.UIForgeBox.uiForge.UIGemInlay.currentStep = GemInlayStep.ClickHole;
            Game.UIForgeBox.uiForge.Tips.text = "点击打孔道具对装备进行打孔";
        }    

    }
}
