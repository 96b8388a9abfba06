/*
 * Coasts an idle Lux, damping velocity 5% per call regardless of elapsed time.
 */
namespace Umbra.Core
{
    public class UnalertController : ILuxController
    {
        public void Update(double elapsedSeconds, Lux lux)
        {
            lux.Velocity *= 0.95;
            lux.Position += elapsedSeconds * lux.Velocity * (0.5 + lux.Speed / 2);
        }
    }
}
