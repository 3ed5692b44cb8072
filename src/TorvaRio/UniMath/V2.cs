/*
 * Double-precision 2D vector with component-wise arithmetic, a dot product, length, normalization
 * and component-wise min and max. Every operation returns a new value and leaves its operands
 * unchanged. ToString uses the invariant culture, so the text is the same on every locale.
 */
using System;
using System.Globalization;

namespace TorvaRio.UniMath
{
    /// <summary>
    /// A double-precision 2D vector for geometry that float rounding would break.
    /// </summary>
    public struct V2
    {
        public double x;

        public double y;

        public V2(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public static V2 zero
        {
            get { return new V2(0d, 0d); }
        }

        public double magnitude
        {
            // The Euclidean length, so (3, 4) gives 5.
            get { return System.Math.Sqrt(x * x + y * y); }
        }

        /// <summary>
        /// Unit length in the same direction; the zero vector stays zero.
        /// </summary>
        public V2 normalized
        {
            get
            {
                double m = magnitude;
                return m > 0d ? new V2(x / m, y / m) : zero;
            }
        }

        /// <summary>
        /// The minimum is taken per component, so (1, 5).Min((4, 2)) gives (1, 2). Together with
        /// Max, this gives the two corners of a box enclosing both points.
        /// </summary>
        public V2 Min(V2 o)
        {
            return new V2(System.Math.Min(x, o.x), System.Math.Min(y, o.y));
        }

        public V2 Max(V2 o)
        {
            return new V2(System.Math.Max(x, o.x), System.Math.Max(y, o.y));
        }

        /// <summary>
        /// Zero for perpendicular vectors, as with (1, 0) and (0, 2). The result is positive when
        /// the angle between them is under 90 degrees.
        /// </summary>
        public static double Dot(V2 a, V2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static V2 operator +(V2 a, V2 b)
        {
            return new V2(a.x + b.x, a.y + b.y);
        }

        public static V2 operator -(V2 a, V2 b)
        {
            return new V2(a.x - b.x, a.y - b.y);
        }

        public static V2 operator -(V2 a)
        {
            return new V2(-a.x, -a.y);
        }

        /// <summary>
        /// Scales both components, so multiplying by -1 gives the same result as unary minus.
        /// </summary>
        public static V2 operator *(V2 a, double d)
        {
            return new V2(a.x * d, a.y * d);
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "({0}, {1})", x, y);
        }
    }
}
