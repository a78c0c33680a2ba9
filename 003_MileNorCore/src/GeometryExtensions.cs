using System;
using System.Windows;

namespace MileNor.Core
{
    /// <summary>
    /// Tolerant comparisons of drawn geometry: coordinates and lengths that differ by rounding,
    /// points that nearly touch, and shape sizes that are alike.
    /// </summary>
    public static class GeometryExtensions
    {
        /// <summary>
        /// True when the two values are at most tolerance apart, e.g. 89.7 and 90.
        /// </summary>
        public static bool IsSimilar(this double value, double other, double tolerance = 0.5)
        {
            return Math.Abs(value - other) <= tolerance;
        }

        public static bool IsSimilar(this int value, double other, double tolerance = 0.5)
        {
            return ((double)value).IsSimilar(other, tolerance);
        }

        /// <summary>
        /// True when the two points are at most range apart.
        /// </summary>
        public static bool IsNear(this Point point, Point other, double range = 0.5)
        {
            return (point - other).Length <= range;
        }

        /// <summary>
        /// True when width and height each differ by at most tolerance.
        /// </summary>
        public static bool IsSame(this Size size, Size other, double tolerance = 0.5)
        {
            return size.Width.IsSimilar(other.Width, tolerance) && size.Height.IsSimilar(other.Height, tolerance);
        }

        /// <summary>
        /// True when the smaller width is at least ratio of the larger, and the same for the
        /// heights: with 0.95, 20 by 20 and 20.5 by 19.5 are alike, 20 by 20 and 24 by 20 are not.
        /// </summary>
        public static bool IsSimilarPct(this Size size, Size other, double ratio)
        {
            return Ratio(size.Width, other.Width) >= ratio && Ratio(size.Height, other.Height) >= ratio;
        }

        /// <summary>
        /// The rectangle reaching width to each side of the point and height above and below it.
        /// </summary>
        public static Rect InflateToRect(this Point point, double width, double height)
        {
            return new Rect(point.X - width, point.Y - height, width * 2, height * 2);
        }

        private static double Ratio(double a, double b)
        {
            var max = Math.Max(Math.Abs(a), Math.Abs(b));
            return max == 0 ? 1 : Math.Min(Math.Abs(a), Math.Abs(b)) / max;
        }
    }
}
