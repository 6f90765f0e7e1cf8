/*
 * Holds the five login sub-panels. Every enable, and every ResetPanel call such as RealName's
 * close, hides all of them so the caller can then show just the one it needs.
 */
using UnityEngine;

public class LoginView : MonoBehaviour
{
    public Login Login;
    public Register Register;
    public ResetPassword ResetPassword;
    public SelectSmall SelectSmall;
    public RealName RealName;

    void Awake()
    {

    }

    void OnEnable()
    {
        ResetPanel();
    }

    public void ResetPanel()
    {
        Login.gameObject.SetActive(false);
        Register.gameObject.SetActive(false);
        ResetPassword.gameObject.SetActive(false);
        SelectSmall.gameObject.SetActive(false);
        RealName.gameObject.SetActive(false);
    }
}
