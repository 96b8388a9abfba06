/*
 * Tracks instantaneous and smoothed update and draw rates as a DrawableGameComponent, each instant
 * rate being the reciprocal of the frame's elapsed game time in seconds.
 */
using Microsoft.Xna.Framework;
using System;

namespace Umbra
{
    public class FramesPerSecondCalculator : DrawableGameComponent
    {
        private readonly int targetWeighting;
        private int currentWeighting = 1;

        public double AverageUpdateFPS { get; private set; } = 60;
        public double InstantUpdateFPS { get; private set; }
        public double AverageDrawFPS { get; private set; } = 60;
        public double InstantDrawFPS { get; private set; }

        public FramesPerSecondCalculator(Game game, int targetWeighting = 1000)
            : base(game)
        {
            // A target below 1 becomes 1, so the weight never reaches zero; at 1 each average
            // simply equals the latest instant rate.
            this.targetWeighting = Math.Max(1, targetWeighting);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            currentWeighting = Math.Min(currentWeighting + 1, targetWeighting);
            InstantUpdateFPS = 1 / gameTime.ElapsedGameTime.TotalSeconds;
            // Weighted running average: at weight 2, a starting 60 and an instant 30 give 60*1/2 +
            // 30/2 = 45. Draw reuses the weight Update last set.
            AverageUpdateFPS = AverageUpdateFPS * (currentWeighting - 1) / currentWeighting + InstantUpdateFPS / currentWeighting;
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            InstantDrawFPS = 1 / gameTime.ElapsedGameTime.TotalSeconds;
            AverageDrawFPS = AverageDrawFPS * (currentWeighting - 1) / currentWeighting + InstantDrawFPS / currentWeighting;
        }
    }
}
