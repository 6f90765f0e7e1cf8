// Stands in for one image of an archive: its texture and size.
using UnityEngine;

namespace Client.Envir
{
    public sealed class MirImage
    {
        public int Index;
        public Texture2D Image;
        public int Width;
        public int Height;
    }
}
