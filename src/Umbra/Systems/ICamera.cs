/*
 * Exposes a camera's view and projection as MonoGame matrices.
 */
using Microsoft.Xna.Framework;

namespace Umbra
{
    public interface ICamera
    {
        Matrix View { get; }
        Matrix Projection { get; }
    }
}
