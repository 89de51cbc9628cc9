/*
 * Integer 2D point with value equality: Equals, == and != all compare both coordinates, and
 * ToString formats with the current culture.
 */
using System;
using System.Globalization;


namespace AdvGame
{
    public struct Point : IEquatable<Point>
    {
        public int X;

        public int Y;

        public static Point Zero
        {
            get { return new Point(0, 0); }
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override int GetHashCode()
        {         
            // Equal points always share a hash, but every point with the same coordinate sum
            // collides, e.g. (1,2) and (2,1) both give 3.
            return X + Y;
        }

        public override string ToString()
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            // Doubled braces are literal, so Point(3, -4) prints as {X:3 Y:-4}.
            return string.Format(currentCulture, "{{X:{0} Y:{1}}}", new object[] { X.ToString(currentCulture), Y.ToString(currentCulture) });
        }

        public override bool Equals(Object obj)
        {
            if (obj is Point)
                return Equals((Point)obj);
            return false;
        }

        public bool Equals(Point other)
        {
            return ((X == other.X) && (Y == other.Y));
        }

        public static bool operator ==(Point first, Point second)
        {
            return ((first.X == second.X) && (first.Y == second.Y));
        }

        public static bool operator !=(Point first, Point second)
        {
            return ((first.X != second.X) || (first.Y != second.Y));
        }
    }
}
