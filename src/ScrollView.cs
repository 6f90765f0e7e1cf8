/*
 * Gives a ScrollRect's vertical scrollbar image 45 from the Interface1 library and starts it at
 * value 1. It then forces the handle size to 0.2 on every scroll and every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Envir;

public class ScrollView : MonoBehaviour
{
    public RawImage RawImage;
    public ScrollRect scrollRect;
    public MirLibrary library;

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();

        RawImage = scrollRect.verticalScrollbar.GetComponentInChildren<RawImage>();
        CEnvir.LibraryList.TryGetValue(Library.LibraryFile.Interface1, out library);
        // If Interface1 is missing from LibraryList, library stays null and this line throws.
        RawImage.texture = library.CreateImage(45, ImageType.Image).Image;

        scrollRect.verticalScrollbar.size = 0.2f;
        scrollRect.verticalScrollbar.value = 1f;
        scrollRect.onValueChanged.AddListener(value =>
        {
            scrollRect.verticalScrollbar.size = 0.2f;
        });
    }
    // Update is called once per frame
    void Update()
    {
        scrollRect.verticalScrollbar.size = 0.2f; ;
    }
}
