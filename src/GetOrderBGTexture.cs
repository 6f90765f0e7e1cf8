/*
 * Cycles an Image through IPhoneBGStoreBGSprite. The first sprite shows at Start, then the next
 * one is set every 3 seconds, starting after 1 second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetOrderBGTexture : MonoBehaviour
{
    public Sprite[] WinBGStroeBGSprite;
    public Sprite[] IPhoneBGStoreBGSprite;
    private int currentIdex = 0;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Image>().sprite = IPhoneBGStoreBGSprite[0];
        GetComponent<Image>().SetNativeSize();
        InvokeRepeating("GetBGTextureByOrder", 1, 3);//1s后开始执行，每3s执行1次
    }

    void GetBGTextureByOrder()
    {
        if (currentIdex < IPhoneBGStoreBGSprite.Length)
        {
            GetComponent<Image>().sprite = IPhoneBGStoreBGSprite[currentIdex];
            GetComponent<Image>().SetNativeSize();
        }
        currentIdex++;
    }

    private void Update()
    {
        // Resetting here wraps the cycle. With three sprites, indexes 0, 1 and 2 are shown, then
        // the index reaches 3 and drops back to 0.
        if (currentIdex == IPhoneBGStoreBGSprite.Length)
        {
            currentIdex = 0;
        }
    }
}
