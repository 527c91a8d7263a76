/*
 * Holds a double X and Y and converts implicitly both ways with the WPF Point, so either type can
 * be passed where the other is expected.
 */
using System.Windows;

namespace com.bravarex.piwis.Common.Util
{
    public struct POINT
    {
        public double X;
        public double Y;

        public POINT(double x, double y)
        {
            X = x;
            Y = y;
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
