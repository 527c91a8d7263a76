/*
 * Holds X and Y as 32-bit ints, the layout of the native POINT, and converts implicitly both ways
 * with the WPF Point, so either type can be passed where the other is expected.
 */
using System.Windows;

namespace com.bravarex.piwis.Common.Util
{
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(double x, double y)
        {
            X = (int)x;
            Y = (int)y;
        }

        public POINT(Point pt) : this(pt.X, pt.Y) { } 
        public static implicit operator Point(POINT p)
        {
            return new Point(p.X, p.Y);
        }

        public static implicit operator POINT(Point p)
        {
            return new POINT(p.X, p.Y);
        }

    }
}
