// Stands in for the client's image archive reader; the archives' content is not read here, so every image is blank.
using UnityEngine;
using UnityEngine.UI;

namespace Client.Envir
{
    public sealed class MirLibrary
    {
        /// <summary>
        /// One 1 by 1 texture is created on the first CreateImage call, and every MirImage of every
        /// library shares it.
        /// </summary>
        private static Texture2D Blank;
        public string FileName;

        public MirLibrary(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Every index returns a zero size.
        /// </summary>
        public Vector2Int GetSize(int index)
        {
            return Vector2Int.zero;
        }

        /// <summary>
        /// The index is recorded but does not change the texture. Width and Height both come out as
        /// 1, taken from the shared blank.
        /// </summary>
        public MirImage CreateImage(int index, ImageType type)
        {
            if (Blank == null) Blank = new Texture2D(1, 1);
            return new MirImage { Index = index, Image = Blank, Width = Blank.width, Height = Blank.height };
        }

        /// <summary>
        /// The new object is named after the index and parented without keeping world position. Its
        /// texture, colour and position are then set by ChangeImage.
        /// </summary>
        public RawImage CreateRawImage(Transform parent, int index, int x, int y, Color colour, bool blend = false, float opacity = 1f)
        {
            GameObject go = new GameObject(index.ToString());
            go.transform.SetParent(parent, false);
            RawImage image = go.AddComponent<RawImage>();
            ChangeImage(image, index, x, y, colour, blend, opacity);
            return image;
        }

        /// <summary>
        /// This overload drops the area and draws like the plain overload.
        /// </summary>
        public RawImage CreateRawImage(Transform parent, int index, int x, int y, Color colour, Rectangle area)
        {
            return CreateRawImage(parent, index, x, y, colour);
        }

        /// <summary>
        /// A null image is left untouched. Opacity multiplies the colour's alpha, so an alpha of 1
        /// with opacity 0.5 gives 0.5. Y is negated because anchoredPosition grows upward, so y =
        /// 20 is placed at -20.
        /// </summary>
        public void ChangeImage(RawImage image, int index, int x, int y, Color colour, bool blend = false, float opacity = 1f)
        {
            if (image == null) return;
            image.texture = CreateImage(index, ImageType.Image).Image;
            image.color = new Color(colour.r, colour.g, colour.b, colour.a * opacity);
            image.rectTransform.anchoredPosition = new Vector2(x, -y);
        }

        public void ChangeImage(RawImage image, int index, int x, int y, Color colour, Rectangle area)
        {
            ChangeImage(image, index, x, y, colour);
        }

        /// <summary>
        /// Both blend methods forward to the plain methods, differing only in the true default for
        /// blend.
        /// </summary>
        public RawImage CreateBlendImage(Transform parent, int index, int x, int y, Color colour, bool blend = true, float opacity = 1f)
        {
            return CreateRawImage(parent, index, x, y, colour, blend, opacity);
        }

        public void ChangeBlendImage(RawImage image, int index, int x, int y, Color colour, bool blend = true, float opacity = 1f)
        {
            ChangeImage(image, index, x, y, colour, blend, opacity);
        }
    }
}
