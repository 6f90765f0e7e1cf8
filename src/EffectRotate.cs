using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//描述旋转特效
public class EffectRotate : MonoBehaviour
{
    //速度
    public int speed = 10;


    // Update is called once per frame
    void Update ()
    {
        this.transform.Rotate(Vector3.forward * speed);
    }
}
