// Stands in for Spore's UI line mesh (Spore.Unity.UI): keeps the line's ends, width and colour; draws nothing.
using UnityEngine;

namespace Spore.Unity.UI
{
    public partial class LineUIMesh : MonoBehaviour
    {
        public Color Color = Color.white;
        public float Width;
        public Vector2 StartPosition, EndPosition;
    }
}
