/*
 * Builds a fixed 491×275 transparent dialog holding an instantiated scrollable input-field prefab
 * and two image buttons that step its vertical scrollbar. Awake creates the prefab copy and the
 * buttons and wires the clicks to ScrollbarVertical. Update holds the buttons at 16×16 and pins
 * the scrollbar when the text is empty. Dispose destroys the found components and disposes the
 * buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Library;
using Client.Controls;
using Client.Envir;
using ServerPackets;

public class InputFieldViewDialog : DXTextBox
{
    public GameObject InputFieldView;

    public InputFieldToContent InputFieldToContent;
    public DXButton UpButton;
    public DXButton DownButton;

    public ScrollbarVertical ScrollbarVertical;
    public ScrollView scrollView;

    private RectTransform UpButtonRect;
    private RectTransform DownButtonRect;

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "InputFieldViewDialog";
        Opacity = 0.0f;
        BackColour = new Color(16 / 255F, 8 / 255F, 8 / 255F, 0);
        ForeColour = new Color(16 / 255F, 8 / 255F, 8 / 255F, 0);
        Movable = false;
        Size = new Vector2Int(491, 275);

        // If the prefab path is absent, Resources.Load returns null and Instantiate fails; the
        // asset stays in InputFieldView while the live copy is parented below.
        InputFieldView = Resources.Load("Prefabs/InputFieldScrollView") as GameObject;
        GameObject instantiatedInputFieldView = Object.Instantiate(InputFieldView);

        instantiatedInputFieldView.transform.SetParent(transform);
        instantiatedInputFieldView.transform.localPosition = Vector3.zero;
        instantiatedInputFieldView.GetComponent<RectTransform>().sizeDelta = new Vector2(Size.x, Size.y);

        // These lookups run in Awake, before those components' own Start, so fields they set
        // there, such as scrollRect and Scrollbar, are not ready yet.
        scrollView = instantiatedInputFieldView.GetComponentInChildren<ScrollView>();
        InputFieldToContent = instantiatedInputFieldView.GetComponentInChildren<InputFieldToContent>();
        ScrollbarVertical = instantiatedInputFieldView.GetComponentInChildren<ScrollbarVertical>();

        UpButton = DXManager.InitObject<DXButton>();
        UpButton.Parent = this;

        UpButton.Index = 44;
        UpButton.LibraryFile = Library.LibraryFile.Interface1;
        UpButton.Location = new Vector2Int(471, 2);
        UpButton.Enabled = true;
        UpButtonRect = UpButton.GetComponent<RectTransform>();

        DownButton = DXManager.InitObject<DXButton>();
        DownButton.Parent = this;
        DownButton.Index = 46;
        DownButton.LibraryFile = Library.LibraryFile.Interface1;
        // Shares the up button's x so both buttons sit in one column, at y 2 and y 259.
        DownButton.Location = new Vector2Int(UpButton.Location.x, 259);
        DownButton.Enabled = true;
        DownButtonRect = DownButton.GetComponent<RectTransform>();

        // Each click moves the value by 0.2 toward 1 or 0, so five clicks cross the whole range;
        // Unity's Scrollbar clamps the value to 0..1.
        UpButton.MouseClick += (o, e) =>
        {
            ScrollbarVertical.ScrollbarAdd();
        };
        DownButton.MouseClick += (o, e) =>
        {
            ScrollbarVertical.ScrollbarDel();
        };
    }

    void Update()
    {
        if (Visible)
        {
            // Reapplies 16×16 whenever something else resizes a button rect, checking only the
            // width.
            if (UpButton != null && UpButtonRect.sizeDelta.x != 16)
            {
                UpButtonRect.sizeDelta = new Vector2(16, 16);
            }

            if (DownButton != null && DownButtonRect.sizeDelta.x != 16)
            {
                DownButtonRect.sizeDelta = new Vector2(16, 16);
            }

            // With no text, this runs every frame, so any scrolling is undone until text appears.
            if (InputFieldToContent.m_text.text.Length == 0) scrollView.scrollRect.verticalScrollbar.value = 1f;
        }
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            Destroy(InputFieldToContent);
            Destroy(ScrollbarVertical);
            Destroy(scrollView);
            Destroy(UpButtonRect);
            Destroy(DownButtonRect);


            if (UpButton != null)
            {
                if (!UpButton.IsDisposed)
                    UpButton.Dispose();

                UpButton = null;
            }

            if (DownButton != null)
            {
                if (!DownButton.IsDisposed)
                    DownButton.Dispose();

                DownButton = null;
            }
        }
    }
}
