/*
 * Draws a right-aligned block in the top-right corner: the title UMBRA, the executing assembly's
 * version, then one line per display adapter description. The adapter list is gathered once in the
 * constructor through a Windows Management Instrumentation query, so Render only measures and
 * draws strings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Management;
using System.Reflection;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class TitleRenderingComponent : IRenderingComponent
    {
        private readonly SpriteBatch spriteBatch;
        private readonly ContentManager content;
        private readonly GameSettings settings;

        public bool IsEnabled => true;

        /// <summary>
        /// Read once when the component is created, from the version of the running assembly.
        /// </summary>
        private string VersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        private List<string> GraphicsCards = new List<string>();

        public TitleRenderingComponent(SpriteBatch spriteBatch, ContentManager content, GameSettings settings)
        {
            this.spriteBatch = spriteBatch;
            this.content = content;
            this.settings = settings;
            GraphicsCards = GetVideoCardsInfo();
        }

        public void Render(double elapsedTime, GameState currentState, GameSettings gameSettings)
        {
            spriteBatch.Begin();
            var titleFont = content.Load<SpriteFont>("TitleFont");
            var smallFont = content.Load<SpriteFont>("SmallDefaultFont");
            // Right alignment subtracts the measured width from the window width less a 10-pixel
            // margin; a 200-wide title in a 1280-wide window starts at x = 1070.
            spriteBatch.DrawString(titleFont, "UMBRA", new Vector2(gameSettings.WindowWidth - 10 - titleFont.MeasureString("UMBRA").X, 10), Color.Yellow);
            spriteBatch.DrawString(smallFont, VersionNumber, new Vector2(gameSettings.WindowWidth - 10 - smallFont.MeasureString(VersionNumber).X, 50), Color.Yellow);

            var verticalPosition = 70F;
            // Adapter lines start at y = 70 and step down 20 pixels each; an empty list draws
            // none.
            foreach (var card in GraphicsCards)
            {
                spriteBatch.DrawString(smallFont, card, new Vector2(gameSettings.WindowWidth - 10 - smallFont.MeasureString(card).X, verticalPosition), Color.Yellow);
                verticalPosition += 20f;
            }

            spriteBatch.End();
        }

        public List<string> GetVideoCardsInfo()
        {
            // Lists Win32_DisplayConfiguration instances and keeps only each one's Description
            // property, in the order the query returns them.
            var win32VCs = new ManagementObjectSearcher("SELECT * FROM Win32_DisplayConfiguration");
            List<string> acceleratorsList = new List<string>();
            foreach (ManagementObject mo in win32VCs.Get())
            {
                foreach (PropertyData pdProperty in mo.Properties)
                {
                    if (pdProperty.Name == "Description")
                    {
                        acceleratorsList.Add(pdProperty.Value.ToString());
                    }
                }
            }
            return acceleratorsList;
        }
    }
}
