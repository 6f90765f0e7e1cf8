using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 音效和音乐功能
/// </summary>
public class VolumeMusicSlider : MonoBehaviour
{
    /// <summary>
    /// 系统的音效控制
    /// </summary>
    public Slider SystemSlider;
    /// <summary>
    /// 系统的音乐控制
    /// </summary>
    public Slider OtherSlider;
}
