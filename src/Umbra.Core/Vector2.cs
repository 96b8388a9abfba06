/*
 * An immutable 2D vector of doubles. Each operation returns a new value: component-wise sum and
 * difference, scaling by a factor from either side, and normalizing to unit length.
 */
using System;

namespace Umbra.Core
{
    public struct Vector2
    {
        public double X { get; }
        public double Y { get; }

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Multiplies by the reciprocal of the length, so (3, 4) gives (0.6, 0.8); a zero vector
        /// gives 1/0 = infinity, and the components come out NaN.
        /// </summary>
        public Vector2 Normalize()
        {
            return this * (1 / Math.Sqrt(X * X + Y * Y));
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator *(Vector2 v, double factor)
        {
            return new Vector2(v.X * factor, v.Y * factor);
        }

        public static Vector2 operator *(double factor, Vector2 v)
        {
            return v * factor;
        }
    }
}
