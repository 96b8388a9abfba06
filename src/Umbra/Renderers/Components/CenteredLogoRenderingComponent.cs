/*
 * Draws the word UMBRA in yellow with the LogoFont asset, centred in the window size read from the
 * settings passed to Render, inside its own sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class CenteredLogoRenderingComponent : IRenderingComponent
    {
        private readonly SpriteBatch spriteBatch;
        private readonly ContentManager content;
        private readonly GameSettings settings;

        public bool IsEnabled => true;

        public CenteredLogoRenderingComponent(SpriteBatch spriteBatch, ContentManager content, GameSettings settings)
        {
            this.spriteBatch = spriteBatch;
            this.content = content;
            this.settings = settings;
        }

        public void Render(double elapsedTime, GameState currentState, GameSettings gameSettings)
        {
            spriteBatch.Begin();
            var titleFont = content.Load<SpriteFont>("LogoFont");
            // Centring subtracts the measured text size from the window size and halves it; a
            // 1280-wide window and a 400-wide string put the text at x = 440.
            spriteBatch.DrawString(titleFont, "UMBRA", new Vector2((gameSettings.WindowWidth - titleFont.MeasureString("UMBRA").X) / 2, (gameSettings.WindowHeight - titleFont.MeasureString("UMBRA").Y) / 2), Color.Yellow);
            spriteBatch.End();
        }
    }
}
