/*
 * Draws each lux in the game state as a textured world-space square, reusing one quad in GPU
 * buffers and a BasicEffect with the camera's view and projection; for each lux it rewrites tint,
 * size and position on the effect and applies the pass before drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class LuxRenderingComponent3D : IRenderingComponent
    {
        private readonly BasicEffect basicEffect;
        private readonly VertexBuffer vertexBuffer;
        private readonly IndexBuffer indexBuffer;
        private readonly GraphicsDevice graphicsDevice;
        private readonly ICamera camera;
        private readonly Texture2D luxTexture;

        public bool IsEnabled => true;

        public LuxRenderingComponent3D(ContentManager content, GraphicsDevice graphicsDevice, ICamera camera)
        {
            this.graphicsDevice = graphicsDevice;
            this.camera = camera;
            this.basicEffect = new BasicEffect(this.graphicsDevice);
            luxTexture = content.Load<Texture2D>("Lux");

            // Corners of a 2x2 square in the z = 0 plane facing +z, each with its matching texture
            // coordinate.
            vertexBuffer = new VertexBuffer(graphicsDevice, VertexPositionNormalTexture.VertexDeclaration, 4, BufferUsage.None);
            vertexBuffer.SetData(new VertexPositionNormalTexture[] {
                new VertexPositionNormalTexture(new Vector3(-1f, -1f, 0f), new Vector3(0, 0, 1), new Vector2(0, 0)),
                new VertexPositionNormalTexture(new Vector3(-1f,  1f, 0f), new Vector3(0, 0, 1), new Vector2(0, 1)),
                new VertexPositionNormalTexture(new Vector3( 1f,  1f, 0f), new Vector3(0, 0, 1), new Vector2(1, 1)),
                new VertexPositionNormalTexture(new Vector3( 1f, -1f, 0f), new Vector3(0, 0, 1), new Vector2(1, 0))
            });

            indexBuffer = new IndexBuffer(graphicsDevice, IndexElementSize.SixteenBits, 6, BufferUsage.None);
            // Triangles 0-1-2 and 0-2-3 cover the square, so the draw call asks for two
            // primitives.
            indexBuffer.SetData(new short[] { 0, 1, 2, 0, 2, 3 });
        }

        public void Render(double elapsedTime, GameState currentState, GameSettings gameSettings)
        {
            graphicsDevice.BlendState = BlendState.AlphaBlend;

            foreach (var lux in currentState.Lux)
            {
                foreach (var pass in basicEffect.CurrentTechnique.Passes)
                {
                    basicEffect.TextureEnabled = true;
                    basicEffect.Texture = luxTexture;
                    // Offense, Speed and Defense become red, green and blue; the Color constructor
                    // clamps each to 0..1 and rounds it to a byte step.
                    basicEffect.DiffuseColor = new Color(new Vector3((float)lux.Offense, (float)lux.Speed, (float)lux.Defense)).ToVector3();
                    // Scale comes before translation, so the quad spans 10 units, or 20 when
                    // alert, centred on the lux position.
                    basicEffect.World = Matrix.CreateScale(lux.IsAlert ? 10 : 5) * Matrix.CreateTranslation(new Vector3(lux.Position.ToVector2(), 0));
                    basicEffect.View = camera.View;
                    basicEffect.Projection = camera.Projection;
                    // Apply follows the parameter changes so this lux's values are the ones used
                    // by the draw.
                    pass.Apply();

                    graphicsDevice.Indices = indexBuffer;
                    graphicsDevice.SetVertexBuffer(vertexBuffer);
                    graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 2);
                }
            }
        }
    }
}
