// Stands in for the client's text label: keeps its text in a UnityEngine.UI.Text so the host's screen shows it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Controls
{
    /// <summary>
    /// The Text and Font setters recompute Size from a character-count estimate rather than from
    /// measured glyphs.
    /// </summary>
    public class DXLabel : DXControl
    {
        private Text text;
        private Font font;
        private bool notAutoSize;
        public bool AutoSizeHeight, Outline;
        public Color OutlineColour = Color.black;
        public ContentSizeFitter.FitMode horizontalFit;

        /// <summary>
        /// Finds or adds the Text component on first use, so any property can touch it, including
        /// the Awake override.
        /// </summary>
        public Text TextComponent => text != null ? text : text = gameObject.GetComponent<Text>() ?? gameObject.AddComponent<Text>();

        public string Text
        {
            get => TextComponent.text;
            set
            {
                // Null counts as empty, so setting the same text again does not resize the label.
                if (TextComponent.text == (value ?? string.Empty)) return;
                TextComponent.text = value;
                CreateSize();
            }
        }

        public Font Font
        {
            get => font;
            set
            {
                font = value;
                if (value != null)
                {
                    // A null font leaves the Text component's previous font settings, but the size
                    // estimate then falls back to size 12.
                    TextComponent.font = value.font;
                    TextComponent.fontSize = (int)value.Size;
                    TextComponent.fontStyle = value.Style;
                }
                CreateSize();
            }
        }

        public bool AutoSize
        {
            get => !notAutoSize;
            // Stored inverted so that a new label auto-sizes by default.
            set { notAutoSize = !value; CreateSize(); }
        }

        public TextAnchor DrawFormat
        {
            get => TextComponent.alignment;
            set => TextComponent.alignment = value;
        }

        public override Color ForeColour
        {
            get => TextComponent.color;
            set => TextComponent.color = value;
        }

        protected override void Awake()
        {
            base.Awake();
            TextComponent.color = Color.white;
            TextComponent.fontSize = 12;
        }

        private void CreateSize()
        {
            // AutoSize wins. Otherwise AutoSizeHeight keeps the current width and recomputes the
            // height. With neither set, Size is left alone.
            if (AutoSize) Size = GetSize(Text, font);
            else if (AutoSizeHeight) Size = GetHeight(this, Size.x);
        }

        /// <summary>
        /// Width is the widest line plus 4, and height is lines times (fontSize + 4). For "ab\n中"
        /// at size 12, both lines measure 12, giving (16, 32).
        /// </summary>
        public static Vector2Int GetSize(string text, Font font)
        {
            int fontSize = font == null ? 12 : (int)font.Size;
            int width = 0, lines = 0;
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                width = Math.Max(width, LineWidth(line, fontSize));
                lines++;
            }
            return new Vector2Int(width + 4, lines * (fontSize + 4));
        }

        public static Vector2Int GetHeight(DXLabel label, int width)
        {
            int fontSize = label.font == null ? 12 : (int)label.font.Size;
            int lines = 0;
            foreach (string line in (label.Text ?? string.Empty).Split('\n'))
                lines += width <= 0 ? 1 : Math.Max(1, (LineWidth(line, fontSize) + width - 1) / width);
            return new Vector2Int(width, lines * (fontSize + 4));
        }

        private static int LineWidth(string line, int fontSize)
        {
            int width = 0;
            foreach (char c in line)
                width += c < 128 ? fontSize / 2 : fontSize;
            return width;
        }
    }
}
