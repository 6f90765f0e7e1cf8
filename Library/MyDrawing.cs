// The shared game library's plain drawing types (no engine dependency).
namespace Library.MyDrawing
{
    /// <summary>
    /// A struct, so assignment copies it; ToString gives "3, 5" for (3, 5).
    /// </summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override string ToString() => X + ", " + Y;
    }

    /// <summary>
    /// ToString gives "1024 x 768" for the first entry of Globals.ValidResolutions.
    /// </summary>
    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString() => Width + " x " + Height;
    }

    /// <summary>
    /// A class, unlike Point and Size, so two variables can share one Color; channels are int and
    /// not limited to 0 to 255, and the parameterless constructor leaves all four, alpha included,
    /// at 0.
    /// </summary>
    public class Color
    {
        public int A;
        public int R;
        public int G;
        public int B;

        public Color()
        {
        }

        public Color(int a, int r, int g, int b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }
    }
}
