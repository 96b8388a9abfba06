/*
 * Unit tests of GameState and the two lux controllers. They check that Update sends alert lux to
 * the first controller and the others to the second, that Add and Remove change the lux held, that
 * TestController turns a lux towards its target and flies on along the new heading, and that
 * UnalertController moves a lux by its velocity while slowing it.
 */
using System;
using System.Linq;
using Umbra.Core;
using Xunit;

namespace Umbra.Tests
{
    public class LuxTests
    {
        [Fact]
        public void UpdateHandsAlertLuxToTheAlertControllerAndTheRestToTheOther()
        {
            // The target lies far along +x, so the alert lux must gain x within one 0.1 s step.
            var gameState = new GameState(new TestController { Target = new Vector2(1000, 0) }, new UnalertController());
            var alert = new Lux(1) { IsAlert = true };
            var asleep = new Lux(1);
            gameState.Add(alert);
            gameState.Add(asleep);

            gameState.Update(0.1);

            Assert.True(alert.Position.X > 0);
            // The lux that is not alert is expected to stay at x 0, since it is handled by the
            // unalert controller.
            Assert.Equal(0, asleep.Position.X);
        }

        [Fact]
        public void AddAndRemoveChangeWhichLuxTheStateHolds()
        {
            var gameState = new GameState(new TestController(), new UnalertController());
            var kept = new Lux();
            var removed = new Lux();
            gameState.Add(kept);
            gameState.Add(removed);

            gameState.Remove(removed);

            // Expects only the kept lux to remain.
            Assert.Equal(new[] { kept }, gameState.Lux.ToArray());
        }

        [Theory]
        [InlineData(1000, 1)]
        [InlineData(-1000, -1)]
        public void TestControllerTurnsTowardsItsTargetAndFliesOn(double targetY, int turn)
        {
            var lux = new Lux(speed: 1, defense: 1);

            new TestController { Target = new Vector2(0, targetY) }.Update(0.1, lux);

            // A target straight above or below gives a turn of ±0.5 in one 0.1 s step, followed by
            // a move of 100 units along the new heading.
            Assert.Equal(turn * 0.5, lux.Heading, 6);
            Assert.Equal(100 * Math.Cos(lux.Heading), lux.Position.X, 6);
            Assert.Equal(100 * Math.Sin(lux.Heading), lux.Position.Y, 6);
        }

        [Fact]
        public void UnalertControllerMovesByVelocityAndSlowsDown()
        {
            var lux = new Lux { Velocity = new Vector2(100, -200) };

            new UnalertController().Update(0.1, lux);

            // Expected numbers: velocity drops 5% (100 to 95, -200 to -190), and position equals
            // the new velocity times 0.05, e.g. 95 × 0.05 = 4.75.
            Assert.Equal(95, lux.Velocity.X, 6);
            Assert.Equal(-190, lux.Velocity.Y, 6);
            Assert.Equal(4.75, lux.Position.X, 6);
            Assert.Equal(-9.5, lux.Position.Y, 6);
        }
    }
}
