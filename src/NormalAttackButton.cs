/*
 * Only holds three button references set in the inspector and has no behaviour of its own.
 */
using Client.DataModels;
using Client.Envir;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;

public class NormalAttackButton : MonoBehaviour
{
    public Button normalBtn;
    public Button monsterBtn;
    public Button playerBtn;
}
