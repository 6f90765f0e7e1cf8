// Stands in for the client's integer rectangle in screen units (Vector2Int location and size).
using UnityEngine;

namespace Client.Envir
{
    /// <summary>
    /// The rectangle is stored as its top-left corner plus width and height, and the other members
    /// derive from those four fields.
    /// </summary>
    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Rectangle(Vector2Int location, Vector2Int size) : this(location.x, location.y, size.x, size.y)
        {
        }

        /// <summary>
        /// Right and Bottom are the origin plus the extent. X = 10 with Width = 5 gives Right = 15.
        /// </summary>
        public int Right => X + Width;
        public int Bottom => Y + Height;
        public Vector2Int Location => new Vector2Int(X, Y);
        public Vector2Int Size => new Vector2Int(Width, Height);

        /// <summary>
        /// Two rectangles are equal only when all four fields match.
        /// </summary>
        public static bool operator ==(Rectangle a, Rectangle b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);
        public override bool Equals(object obj) => obj is Rectangle r && r == this;
        /// <summary>
        /// Each field is shifted by a different amount before the XOR, and equal rectangles always
        /// give equal hashes. For example, (1, 1, 1, 1) gives 1 ^ 256 ^ 65536 ^ 16777216 =
        /// 16843009.
        /// </summary>
        public override int GetHashCode() => X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24);
    }
}
