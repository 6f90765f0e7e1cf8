/*
 * Wraps a Scrollbar so buttons can step its value by 0.2 per call. The handle size is held at 0.2
 * on each change and every frame.
 */
using UnityEngine;
using Client.Envir;
using UnityEngine.UI;

public class ScrollbarVertical : MonoBehaviour
{
    public Scrollbar Scrollbar;
    public RawImage RawImage;

    private MirLibrary library;

    void Start()
    {
        Scrollbar = GetComponent<Scrollbar>();
        Scrollbar.value = 1;

        Scrollbar.onValueChanged.AddListener(value =>
         {
             Scrollbar.size = 0.2f;
         });


    }

    // Update is called once per frame
    void Update()
    {
        Scrollbar.size = 0.2f;
    }

    public void ScrollbarAdd()
    {
        Scrollbar.value += 0.2f;
    }

    public void ScrollbarDel()
    {
        Scrollbar.value -= 0.2f;
    }
}
