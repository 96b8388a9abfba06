/*
 * Steers a Lux toward Target, turning toward it each frame while moving forward along its heading.
 */
using System;

namespace Umbra.Core
{
    public class TestController : ILuxController
    {
        static readonly double GravitationalConstant = 1_000_000.0;
        static Random random = new Random();

        public Vector2 Target { get; set; } = new Vector2();

        public void Update(double elapsedSeconds, Lux lux)
        {
            var direction = (Target - lux.Position).Normalize();
            // Rotating by minus the heading puts the target direction in the Lux's own frame, so
            // the sign of its angle picks the turn side.
            direction = new Vector2(
                Math.Cos(-lux.Heading) * direction.X - Math.Sin(-lux.Heading) * direction.Y,
                Math.Sin(-lux.Heading) * direction.X + Math.Cos(-lux.Heading) * direction.Y
            );

            double heading = Math.Atan2(direction.Y, direction.X);
            double speedScale = 0.5 + lux.Speed / 2;

            // Turn is elapsedSeconds × 5 × (0.25 + 0.75 × Defense): Defense 0 over 0.1 s turns
            // 0.125 rad.
            lux.Heading += (heading < 0 ? -1 : 1) * (elapsedSeconds * 5 * (0.25 + lux.Defense / 4 * 3));
            // Speed 1 gives speedScale 1, which is 1000 units per second.
            lux.Position += new Vector2(Math.Cos(lux.Heading), Math.Sin(lux.Heading)) * speedScale * elapsedSeconds * 1000.0;
        }

        private double Clamp(double value, double min, double max) {
            if (value < min) { return min; }
            if (value > max) { return max; }
            return value;
        }
    }
}
