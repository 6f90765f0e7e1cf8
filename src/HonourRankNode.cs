/*
 * One ranking row past the third, filled directly by HonourList.InitPanel.
 */
using UnityEngine;
using UnityEngine.UI;


public class HonourRankNode : MonoBehaviour
{
    public Text ranks;
    public Text rankNames;
    public Text rankNum;
}
