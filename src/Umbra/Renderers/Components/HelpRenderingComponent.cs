/*
 * Draws a two-column key-binding legend in the bottom-left corner: yellow input names at x = 10
 * and white descriptions at x = 150, one row per binding. It is drawn only while settings.ShowHelp
 * is true, because the renderer reads IsEnabled every frame before calling Render.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class HelpRenderingComponent : IRenderingComponent
    {
        private readonly SpriteBatch spriteBatch;
        private readonly ContentManager content;
        private readonly GameSettings settings;

        public bool IsEnabled => settings.ShowHelp;

        public HelpRenderingComponent(SpriteBatch spriteBatch, ContentManager content, GameSettings settings)
        {
            this.spriteBatch = spriteBatch;
            this.content = content;
            this.settings = settings;
        }

        public void Render(double elapsedTime, GameState currentState, GameSettings gameSettings)
        {
            spriteBatch.Begin();
            // Rows sit 25 pixels apart, measured up from the window's bottom edge so they follow a
            // resize; in a 720-high window the four rows are at y = 610, 635, 660 and 685.
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "F1:", new Vector2(10, gameSettings.WindowHeight - 110), Color.Yellow);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Mouse wheel:", new Vector2(10, gameSettings.WindowHeight - 85), Color.Yellow);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Left click:", new Vector2(10, gameSettings.WindowHeight - 60), Color.Yellow);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Right click:", new Vector2(10, gameSettings.WindowHeight - 35), Color.Yellow);

            // Each description uses the same offset from the bottom as the label in its row, so
            // the two columns line up.
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Toggle this information", new Vector2(150, gameSettings.WindowHeight - 110), Color.White);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Zoom", new Vector2(150, gameSettings.WindowHeight - 85), Color.White);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Awaken nearby lux", new Vector2(150, gameSettings.WindowHeight - 60), Color.White);
            spriteBatch.DrawString(content.Load<SpriteFont>("DefaultFont"), "Put all lux to sleep", new Vector2(150, gameSettings.WindowHeight - 35), Color.White);
            spriteBatch.End();
        }
    }
}
