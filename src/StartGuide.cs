/*
 * Runs the step-by-step tutorial overlay from the current GuideData. Guide() finds the target at
 * the path in data.Position, moves it under the overlay (or under the game root for the steps in
 * arr), places the hand, arrow and text box beside it, and hooks a click handler. That click
 * (GuideList_MouseClick for a DXControl, Next for a plain Button) returns the target to its parent
 * path, advances GuideBox.Index to NextId for most steps, and reports the step to the server.
 * Close returns the target, reports step 17 and hides the box. RemoveGuideListeners must run
 * before the two target fields are replaced, so the old target loses its handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using Client.Envir;
using Client.Scenes;
using Client.Controls;
using Client.Scenes.Views;
using Library.SystemModels;
using Library.Network.ClientPackets;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StartGuide: MonoBehaviour
{
    /// <summary>
    /// Steps whose target is moved to the game root instead of the overlay; Next finds these by
    /// name with GameObject.Find rather than under the overlay.
    /// </summary>
    List<int> arr = new List<int>(){8,12};
    public Image GuideImage;
    public Button Button;
    public Button CloseBtn;
    public Image BackGroundImage;
    public Image HandImage;
    public Text StepText;
    public Image ArrowImage;
    public Image bg;

    /// <summary>
    /// Current step, set by the caller before Guide(); every method here reads it when it runs.
    /// </summary>
    public GuideData data;

    /// <summary>
    /// Target of the current step when it is a DXControl, which receives a MouseClick subscription.
    /// </summary>
    DXControl GuideObjectControl;
    /// <summary>
    /// Target of the current step as a GameObject; it always gets a Button, but Next is hooked only
    /// when there is no DXControl.
    /// </summary>
    GameObject GuideObject;
    void Awake()
    {
        UnityAction func = () =>
        {
            StartGuid();//start the guid.
        };
        Button.onClick.AddListener(func);
        
        UnityAction func2 = () =>
        {
            Close();
        };
        CloseBtn.onClick.AddListener(func2);
    }

    private void StartGuid()
    {
        // Only the intro image and start button are hidden here; the steps themselves are shown by
        // Guide().
        GuideImage.gameObject.SetActive(false);
        Button.gameObject.SetActive(false); 
    }

    private void Close()
    {

        // At step 0, with nothing captured yet, there is nothing to put back, so Close only
        // reports and hides.
        if (GameScene.Game.GuideBox.Index == 0 && GuideObjectControl == null && GuideObject == null)
        {
            CEnvir.Enqueue(new sendGuideToServer { GuideIndex = 17 });
            GameScene.Game.GuideBox.Visible = false;
            GameScene.Game.GuideBox.IsGuide = false;
            GameScene.Game.GuideBox.IsSillMonster = false;
            return;
        }

        RemoveGuideListeners();

        #region Scrollview
        // A path "A/B/C" splits into route "A/B" and name "C"; the target is searched for by name
        // among the overlay's children, and ReductionParent does nothing if it is not found.
        string route = data.Position.Substring(0, data.Position.LastIndexOf('/'));
        int lastSlash = data.Position.LastIndexOf('/');
        Transform game = GameScene.Game.GuideBox.StartGuide.transform.Find(data.Position.Substring(lastSlash + 1, data.Position.Length - lastSlash - 1));
        
        ReductionParent(game, route);
        #endregion

        // Closing early always reports step 17, whatever step was showing.
        CEnvir.Enqueue(new sendGuideToServer { GuideIndex = 17 });

        GameScene.Game.GuideBox.Visible = false;
        GameScene.Game.GuideBox.IsGuide = false;
        GameScene.Game.GuideBox.IsSillMonster = false;
    }

    // Takes the guide's click handler off the object the current step points at.
    private void RemoveGuideListeners()
    {
        if (GuideObjectControl != null)
        {
            GuideObjectControl.MouseClick -= GuideList_MouseClick;
        }
        if (GuideObject != null)
        {
            UnityAction func = Next;
            GuideObject.GetComponent<Button>().onClick.RemoveListener(func);
        }
    }

    public void Guide()
    {
        GameScene.Game.GuideBox.Visible = true;
        GameScene.Game.GuideBox.IsGuide = true;
        StepText.text = data.Language;
        ArrowImage.transform.rotation = Quaternion.Euler(new Vector3(0, 0, data.RotationZ));
        // The guide box is moved last among its siblings so it draws over the rest of the
        // interface.
        GameScene.Game.GuideBox.transform.SetAsLastSibling();
        // Detach from the old target before the fields are cleared; afterwards the old references
        // are lost and the handler would stay attached.
        RemoveGuideListeners();

        GuideObjectControl = null;
        GuideObject = null;
        if (GameObject.Find(data.Position)!=null )
        {
            GuideObjectControl = GameObject.Find(data.Position).GetComponent<DXControl>();
        }
        if (GameObject.Find(data.Position)!= null)
        {
            GuideObject = GameObject.Find(data.Position);
            // A Button is added so Next can be attached as a click listener to targets that lack
            // one.
            if (GuideObject.GetComponent<Button>() == null)
            {
                GuideObject.AddComponent<Button>();
            }
        }
        // If no object matches the path, the step shows only its text and arrow and no click can
        // advance it.
        if (GuideObject == null)
        {
            return;
        }

        if (GuideObjectControl != null)
        {
            // Other steps go under the overlay at sibling index 2, drawn after its first two
            // children and before the rest; steps 8 and 12 go to the game root as the last sibling
            // instead.
            if (!arr.Contains(data.Index))
            {
                GuideObjectControl.gameObject.transform.SetParent(GameScene.Game.GuideBox.StartGuide.transform);//displace//displace
                GuideObjectControl.gameObject.transform.SetSiblingIndex(2);
                GuideObjectControlLocation();//position
            }
            else
            {
                GuideObjectControl.gameObject.transform.SetParent(GameScene.Game.transform);//displace//displace
                GuideObjectControl.gameObject.transform.SetAsLastSibling();
                GuideObjectControlLocation();//position
            }
            // DXControl targets advance through their own MouseClick event rather than a Button
            // listener.
            GuideObjectControl.MouseClick += GuideList_MouseClick;
        }
        else
        {
            if (!arr.Contains(data.Index))
            {
                GuideObject.transform.SetParent(GameScene.Game.GuideBox.StartGuide.transform);//displace//displace
                GuideObject.transform.SetSiblingIndex(2);
                GuideObjectLocation();//position
            }
            else
            {
                GuideObject.transform.SetParent(GameScene.Game.transform);//displace//displace
                GuideObject.transform.SetAsLastSibling();
                GuideObjectLocation();//position
            }
            UnityAction func1 = Next;
            GuideObject.GetComponent<Button>().onClick.AddListener(func1);
        }
    }
    
    private void GuideObjectControlLocation()
    {
        // Sizes are taken before the branch because the bg and arrow placement below use them for
        // steps below 12.
        Vector2 sizeDelta = GuideObjectControl.GetComponent<RectTransform>().sizeDelta;//2d size
        Vector2 hands = bg.GetComponent<RectTransform>().sizeDelta;
        Vector2 arrow = ArrowImage.GetComponent<RectTransform>().sizeDelta;
        if (data.Index >= 12)//Make it pull down after a period of time
        {
            // Steps 12 and up wait 0.4 s before TaskGuideLocation runs, and it reads
            // GuideObjectControl at that time; it is invoked by name, so renaming the method
            // breaks it without a compile error.
            Invoke("TaskGuideLocation", 0.4f);//delay-function
        }
        else
        {
            // Puts the hand at the control's lower right: position (100,50) with size (80,40)
            // gives (140,30).
            HandImage.transform.localPosition = new Vector3(GuideObjectControl.transform.localPosition.x + sizeDelta.x / 2, GuideObjectControl.transform.localPosition.y - sizeDelta.y / 2);
        }

        // A 180° rotation points the arrow down and places it under the text box; any other
        // rotation places it at (240,-2).
        if (data.RotationZ == 180)//down
        {
            ArrowImage.transform.localPosition = new Vector3(0, -76);
            if (data.Index < 12)
            {
                if (data.Index == 8)
                {
                    bg.transform.localPosition = new Vector3(GuideObjectControl.transform.localPosition.x + hands.x / 2, GuideObjectControl.transform.localPosition.y);
                }
                else
                {
                    // Steps other than 8 lift bg by half the control's height so it sits above the
                    // control's center.
                    bg.transform.localPosition = new Vector3(GuideObjectControl.transform.localPosition.x + hands.x / 2, GuideObjectControl.transform.localPosition.y + sizeDelta.y / 2);
                }
                // For steps 12 and up nothing is placed here, and TaskGuideLocation sets bg after
                // the delay.
                return;
            }
        }
        else
        {
            ArrowImage.transform.localPosition = new Vector3(240, -2);
            if (data.Index < 12)
            {
                if (data.Index == 8)
                {
                    bg.transform.localPosition = new Vector3(GuideObjectControl.transform.localPosition.x + hands.x / 2, GuideObjectControl.transform.localPosition.y);
                    return;
                }
                else
                {
                    // With a side arrow, bg is moved left of the control by its own width plus the
                    // arrow's width.
                    bg.transform.localPosition = new Vector3(GuideObjectControl.transform.localPosition.x - hands.x - arrow.x, GuideObjectControl.transform.localPosition.y);
                }
            }
        }
    }

    private void GuideObjectLocation()
    {
        // Uses anchoredPosition, not localPosition, so the result depends on the target's anchors.
        Vector2 anchoredPosition = GuideObject.GetComponent<RectTransform>().anchoredPosition;
        Vector2 sizeDelta = GuideObject.GetComponent<RectTransform>().sizeDelta;
        Vector2 bgs = bg.GetComponent<RectTransform>().sizeDelta;
        Vector2 arrow = ArrowImage.GetComponent<RectTransform>().sizeDelta;
        if (data.Index == 11)
        {
            // Step 11 doubles the anchor x, so an anchor x of 100 and width 80 give a hand x of
            // 160.
            HandImage.transform.localPosition = new Vector3(anchoredPosition.x*2-sizeDelta.x/2,anchoredPosition.y);
        }
        else if (data.Index == 9 || data.Index == 10)
        {
            HandImage.transform.localPosition = new Vector3(anchoredPosition.x * 2 + sizeDelta.x / 2, anchoredPosition.y*2 - sizeDelta.y/2);
        }
        else if(data.Index >= 12)
        {
            HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x / 2, anchoredPosition.y - sizeDelta.y / 2);
        }
        else
        {
            HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x / 2, anchoredPosition.y - sizeDelta.y / 2);
        }

        // Both rotation branches give bg the same positions; rotation only changes where the arrow
        // goes.
        if (data.RotationZ == 180)//down
        {
            ArrowImage.transform.localPosition = new Vector3(0, -76);
            if (data.Index < 12)
            {
                if (data.Index == 1)
                {
                    // Step 1 puts bg at half the anchor x, shifted left by half of bg's own width.
                    bg.transform.localPosition = new Vector3(anchoredPosition.x/2-bgs.x/2, anchoredPosition.y + sizeDelta.y / 2);
                }
                else if (data.Index == 11)
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + bgs.x- arrow.x, anchoredPosition.y + sizeDelta.y / 2);
                }
                else if (data.Index == 10)
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + bgs.x- arrow.x, anchoredPosition.y*2 - sizeDelta.y / 2);
                }
                else
                {
                    // The default places bg at 1.5 times the anchor x and twice the anchor y, so
                    // an anchor (100,40) gives (150,80).
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + anchoredPosition.x / 2, anchoredPosition.y * 2);
                }
            }
            else
            {
                bg.transform.localPosition = new Vector3(anchoredPosition.x + anchoredPosition.x / 2, anchoredPosition.y * 2);
            }
        }
        else
        {
            ArrowImage.transform.localPosition = new Vector3(240, -2);
            if (data.Index < 12)
            {
                if (data.Index == 1)
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x / 2 - bgs.x / 2, anchoredPosition.y + sizeDelta.y / 2);
                }
                else if (data.Index == 11)
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + bgs.x - arrow.x, anchoredPosition.y + sizeDelta.y / 2);
                }
                else if (data.Index == 10)
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + bgs.x - arrow.x, anchoredPosition.y * 2 - sizeDelta.y / 2);
                }
                else
                {
                    bg.transform.localPosition = new Vector3(anchoredPosition.x + anchoredPosition.x / 2, anchoredPosition.y*2);
                }
            }
            else
            {
                bg.transform.localPosition = new Vector3(anchoredPosition.x + anchoredPosition.x / 2, anchoredPosition.y * 2);
            }
        }
    }

    /// <summary>
    /// Places the hand and bg for steps 12 to 17 against a named child label inside the DXControl
    /// target; any other step leaves them unchanged.
    /// </summary>
    private void TaskGuideLocation()
    {
        Vector2 anchoredPosition = Vector2.zero;
        Vector2 sizeDelta = Vector2.zero;
        switch (data.Index)
        {
            case 12:
            case 13:
                // The named child must exist; Find returns null otherwise and the next line fails.
                Component label12 = GuideObjectControl.transform.Find("DXLabel7122");
                anchoredPosition = label12.GetComponent<RectTransform>().anchoredPosition;
                sizeDelta = label12.GetComponent<RectTransform>().sizeDelta;
                HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x, anchoredPosition.y - sizeDelta.y * 2);
                bg.transform.localPosition = new Vector3(anchoredPosition.x*2+anchoredPosition.x/2, anchoredPosition.y - sizeDelta.y/2);
                break;
            case 14:
                Component label14 = GuideObjectControl.transform.Find("DXLabel27132");
                anchoredPosition = label14.GetComponent<RectTransform>().anchoredPosition;
                sizeDelta = label14.GetComponent<RectTransform>().sizeDelta;
                HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x, anchoredPosition.y - sizeDelta.y);
                // Steps 14 to 17 keep bg's current x and change only its y.
                bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, anchoredPosition.y + sizeDelta.y);
                break;
            case 15:
                Component label15 = GuideObjectControl.transform.Find("DXLabel2744");
                anchoredPosition = label15.GetComponent<RectTransform>().anchoredPosition;
                sizeDelta = label15.GetComponent<RectTransform>().sizeDelta;
                HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x, anchoredPosition.y / 2 - sizeDelta.y * 5);
                bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, anchoredPosition.y + sizeDelta.y * 10);
                break;
            case 16:
                Component label16 = GuideObjectControl.transform.Find("DXLabel2722");
                anchoredPosition = label16.GetComponent<RectTransform>().anchoredPosition;
                sizeDelta = label16.GetComponent<RectTransform>().sizeDelta;
                HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x, anchoredPosition.y - sizeDelta.y * 2);
                bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, anchoredPosition.y - sizeDelta.y / 2);
                break;
            case 17:
                Component label17 = GuideObjectControl.transform.Find("DXLabel2756");
                anchoredPosition = label17.GetComponent<RectTransform>().anchoredPosition;
                sizeDelta = label17.GetComponent<RectTransform>().sizeDelta;
                HandImage.transform.localPosition = new Vector3(anchoredPosition.x + sizeDelta.x, anchoredPosition.y - sizeDelta.y);
                bg.transform.localPosition = new Vector3(bg.transform.localPosition.x, anchoredPosition.y + sizeDelta.y);
                break;
        }
    }

    private void GuideList_MouseClick(object sender, PointerEventData e)
    {
        // Steps 4 and 5 also move the item held in the clicked item cell.
        if (data.Index == 4 || data.Index == 5)
        {
            (GuideObjectControl as DXItemCell).MoveItem();
        }
        // Steps 13 to 16 ignore the click here and leave the target where it is.
        if (data.Index > 12 && data.Index <= 16)//Random mission guidance.
        {
            return;
        }
        
        #region Scrollview
        string route = data.Position.Substring(0, data.Position.LastIndexOf('/'));
        int lastSlash = data.Position.LastIndexOf('/');
        Transform game = GameScene.Game.GuideBox.StartGuide.transform.Find(data.Position.Substring(lastSlash + 1, data.Position.Length - lastSlash - 1));

        ReductionParent(game, route);
        #endregion

        // Step 12 is put back and reported but does not advance GuideBox.Index.
        if (data.Index < 12 || data.Index > 16)
        {
            GameScene.Game.GuideBox.Index = data.NextId;
        }
        // The step just finished is reported, not the next one.
        CEnvir.Enqueue(new sendGuideToServer { GuideIndex = data.Index});
    }

    //Next step of the tutorial .
    private void Next()
    {
        // Steps 12 to 16 do not advance through a Button click.
        if (data.Index > 11 && data.Index <= 16)//Random mission guidance.
        {
            return;
        }
        #region Scrollview
        string route = data.Position.Substring(0, data.Position.LastIndexOf('/'));
        int lastSlash = data.Position.LastIndexOf('/');
        // Steps in arr were moved to the game root, so they are found by name anywhere, not under
        // the overlay.
        if (!arr.Contains(data.Index))
        {
            Transform game = GameScene.Game.GuideBox.StartGuide.transform.Find(data.Position.Substring(lastSlash + 1, data.Position.Length - lastSlash - 1));
            ReductionParent(game, route);
        }
        else
        {
            GameObject game = GameObject.Find(data.Position.Substring(lastSlash + 1, data.Position.Length - lastSlash - 1));
            ReductionParent(game.transform, route);
        }
        #endregion

        // Step 10 hides the guide box instead of moving to NextId, though it is still reported
        // below.
        if (data.Index == 10)
        {
            GameScene.Game.GuideBox.Visible = false;
        }
        else
        {
            GameScene.Game.GuideBox.Index = data.NextId;
        }

        CEnvir.Enqueue(new sendGuideToServer { GuideIndex = data.Index });
    }

    //Restore the upper node
    public void ReductionParent(Transform game, string route)
    {
        // A null target is skipped, which covers a name that was not found; the route is looked up
        // with a trailing slash appended.
        if (game != null)
        {
            game.SetParent(GameObject.Find(route + "/").transform);
        }
    }

}
