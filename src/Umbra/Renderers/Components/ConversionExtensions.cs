/*
 * Converts a Core.Vector2 to the MonoGame Vector2 by casting each component to float.
 */
using Microsoft.Xna.Framework;

namespace Umbra
{
    public static class ConversionExtensions
    {
        public static Vector2 ToVector2(this Core.Vector2 v)
        {
            return new Vector2((float)v.X, (float)v.Y);
        }
    }
}
