// Stands in for Vuplex 3D WebView (Vuplex.WebView): the canvas web view keeps its URL and draws nothing.
using UnityEngine;

namespace Vuplex.WebView
{
    public partial class CanvasWebViewPrefab : MonoBehaviour
    {
        public string InitialUrl;
    }
}
