/*
 * Clears the screen to black, then asks each enabled rendering component to draw, passing all of
 * them the same elapsed time, state and constructor-supplied settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;
using Umbra.Core;

namespace Umbra
{
    public class ComponentBasedRenderer : IRenderer
    {
        private readonly GameSettings gameSettings;
        private readonly GraphicsDevice graphicsDevice;
        private readonly List<IRenderingComponent> components;

        public ComponentBasedRenderer(GameSettings gameSettings, IEnumerable<IRenderingComponent> components, GraphicsDevice graphicsDevice)
        {
            this.gameSettings = gameSettings;
            this.graphicsDevice = graphicsDevice;
            // Copied once into a list, so components draw in the order given here and that order
            // is fixed after construction.
            this.components = components.ToList();
        }

        public void Render(double elapsedTime, GameState currentState)
        {
            graphicsDevice.Clear(Color.Black);

            foreach (var component in components.Where(c => c.IsEnabled))
            {
                component.Render(elapsedTime, currentState, gameSettings);
            }
        }
    }
}
