/*
 * Contract for per-frame movement logic that updates a Lux in place.
 */
namespace Umbra.Core
{
    public interface ILuxController
    {
        void Update(double elapsedSeconds, Lux lux);
    }
}
