/*
 * Draws the calculator's average draw rate as "FPS: " plus a number, in yellow at pixel (10, 10)
 * near the top-left corner, inside its own sprite batch; it is always enabled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class FPSRenderingComponent : IRenderingComponent
    {
        private readonly SpriteBatch spriteBatch;
        private readonly ContentManager content;
        private readonly FramesPerSecondCalculator fpsCalculator;

        public bool IsEnabled => true;

        public FPSRenderingComponent(SpriteBatch spriteBatch, ContentManager content, FramesPerSecondCalculator fpsCalculator)
        {
            this.spriteBatch = spriteBatch;
            this.content = content;
            this.fpsCalculator = fpsCalculator;
        }

        public void Render(double elapsedTime, GameState currentState, GameSettings gameSettings)
        {
            spriteBatch.Begin();
            // The "0.0" format rounds to one decimal place, so an average of 59.94 shows as "FPS:
            // 59.9".
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "FPS: " + fpsCalculator.AverageDrawFPS.ToString("0.0"), new Vector2(10, 10), Color.Yellow);
            spriteBatch.End();
        }
    }
}
