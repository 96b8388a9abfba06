/*
 * Holds one unit's stats, fixed at construction, and the mutable position, velocity, heading and
 * alert state that controllers change.
 */
namespace Umbra.Core
{
    public class Lux
    {
        public double Speed { get; }
        public double Offense { get; }
        public double Defense { get; }

        public double HP { get; set; }
        public double MaxHP { get; }

        public Vector2 Position { get; set; }
        public Vector2 Velocity { get; set; }

        public bool IsAlert { get; set; }
        /// <summary>
        /// Radians, since controllers pass it to Math.Cos and Math.Sin.
        /// </summary>
        public double Heading { get; set; }

        public Lux(double speed = 0, double offense = 0, double defense = 0)
        {
            Speed = speed;
            Offense = offense;
            Defense = defense;
        }
    }
}
