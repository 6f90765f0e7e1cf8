// Stands in for the client's font description: an engine font with a size and style.
using UnityEngine;

namespace Client.Controls
{
    public sealed class Font
    {
        public UnityEngine.Font font;
        public float Size;
        public FontStyle Style;

        public Font(UnityEngine.Font font, float size) : this(font, size, FontStyle.Normal)
        {
        }

        public Font(UnityEngine.Font font, float size, FontStyle style)
        {
            this.font = font;
            Size = size;
            Style = style;
        }
    }
}
