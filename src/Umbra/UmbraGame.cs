/*
 * Runs the game. The constructor loads settings.json if it exists and writes the file again
 * whenever a setting changes. It also sets up the window, an FPS component, the camera and a game
 * state filled with lux at random positions and velocities. LoadContent builds two component
 * renderers that share one SpriteBatch: a splash with a centered logo, and a main view with lux,
 * title, FPS and help layers. Each Update reads input, toggles help when F1 is first pressed,
 * points the alert controller at the mouse in world space, and handles clicks that wake or calm
 * lux before advancing the state. Draw shows the splash for the first two seconds of game time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Starbound.Input;
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Umbra.Core;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace Umbra
{
    public class UmbraGame : Game
    {
        /// <summary>
        /// A relative path, so it resolves against the process's current directory.
        /// </summary>
        private const string SettingsFile = "settings.json";
        private const double SplashSeconds = 2;
        /// <summary>
        /// Radius in world units around the pointer. At the starting camera scale of 5, 500 units
        /// span about 100 screen pixels.
        /// </summary>
        private const float AwakenDistance = 500;

        private readonly FramesPerSecondCalculator fpsCalculator;
        private readonly Camera camera;
        private readonly TestController alertController = new TestController();
        private IRenderer splashRenderer;
        private IRenderer mainRenderer;
        /// <summary>
        /// Input from the previous frame, so that a press acts once, on its first frame, rather
        /// than on every frame it is held.
        /// </summary>
        private KeyboardState previousKeyboard;
        private MouseState previousMouse;

        public GameSettings Settings { get; } = new GameSettings();
        public GameState GameState { get; }

        public UmbraGame()
        {
            if (File.Exists(SettingsFile))
            {
                // Loaded before the graphics manager below is created, so the window size and
                // full-screen flag come from the file.
                Settings.LoadFromDTO(JsonSerializer.Deserialize<GameSettingsDTO>(File.ReadAllText(SettingsFile)));
            }
            // Subscribed after loading, so loading does not write the file; each later change
            // rewrites the whole file, and the setting's name is ignored.
            Settings.SettingChanged += name => File.WriteAllText(SettingsFile, JsonSerializer.Serialize(Settings.ToDTO()));

            // The manager registers itself with the game's services, so the instance does not need
            // to be kept.
            new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = Settings.WindowWidth,
                PreferredBackBufferHeight = Settings.WindowHeight,
                IsFullScreen = Settings.IsFullScreen
            };
            IsMouseVisible = true;
            Content.RootDirectory = "Content";

            fpsCalculator = new FramesPerSecondCalculator(this);
            Components.Add(fpsCalculator);

            camera = new Camera(Settings);
            GameState = new GameState(alertController, new UnalertController());
            var random = new Random();
            // Velocity components are uniform in [-1000, 1000). Positions fall within ±2.5 window
            // widths and heights of the origin.
            for (var i = 0; i < Settings.LuxCount; i++)
            {
                // Spread over the area that the camera shows at start, at its scale of 5.
                GameState.Add(new Lux(random.NextDouble(), random.NextDouble(), random.NextDouble())
                {
                    Position = new Core.Vector2((random.NextDouble() - 0.5) * 5 * Settings.WindowWidth, (random.NextDouble() - 0.5) * 5 * Settings.WindowHeight),
                    Velocity = new Core.Vector2(random.NextDouble() - 0.5, random.NextDouble() - 0.5) * 2000
                });
            }
        }

        protected override void LoadContent()
        {
            // One SpriteBatch is shared by the logo and all text overlays.
            var spriteBatch = new SpriteBatch(GraphicsDevice);
            // Built here rather than in the constructor because they need the graphics device and
            // content. Both renderers are null until LoadContent runs.
            splashRenderer = new ComponentBasedRenderer(Settings, new IRenderingComponent[]
            {
                new CenteredLogoRenderingComponent(spriteBatch, Content, Settings)
            }, GraphicsDevice);
            mainRenderer = new ComponentBasedRenderer(Settings, new IRenderingComponent[]
            {
                new LuxRenderingComponent3D(Content, GraphicsDevice, camera),
                new TitleRenderingComponent(spriteBatch, Content, Settings),
                new FPSRenderingComponent(spriteBatch, Content, fpsCalculator),
                new HelpRenderingComponent(spriteBatch, Content, Settings)
            }, GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            var keyboard = Keyboard.GetState();
            var mouse = Mouse.GetState();
            // Must run every frame so that each wheel change is measured against the previous
            // frame; the camera's zoom follows the event this raises.
            MouseEvents.Update(mouse);

            // Flips only on the first frame of a press. Changing ShowHelp raises SettingChanged,
            // which saves the file.
            if (keyboard.IsKeyDown(Keys.F1) && previousKeyboard.IsKeyUp(Keys.F1))
            {
                Settings.ShowHelp = !Settings.ShowHelp;
            }

            // Runs after MouseEvents.Update, so it uses the zoom already changed by this frame's
            // wheel movement.
            var pointer = camera.Unproject(mouse.Position.ToVector2());
            // Refreshed every frame, click or not, so alert lux follow the pointer.
            alertController.Target = new Core.Vector2(pointer.X, pointer.Y);
            if (mouse.LeftButton == ButtonState.Pressed && previousMouse.LeftButton == ButtonState.Released)
            {
                // Distance is measured in world units between the lux and the unprojected pointer.
                foreach (var lux in GameState.Lux.Where(l => Vector2.Distance(l.Position.ToVector2(), pointer) < AwakenDistance))
                {
                    lux.IsAlert = true;
                }
            }
            if (mouse.RightButton == ButtonState.Pressed && previousMouse.RightButton == ButtonState.Released)
            {
                foreach (var lux in GameState.Lux)
                {
                    lux.IsAlert = false;
                }
            }
            // Stored only after all the checks above, so those checks compare against the previous
            // frame.
            previousKeyboard = keyboard;
            previousMouse = mouse;

            GameState.Update(gameTime.ElapsedGameTime.TotalSeconds);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Chosen by total game time, so Update keeps advancing the simulation while the splash
            // is shown.
            var renderer = gameTime.TotalGameTime.TotalSeconds < SplashSeconds ? splashRenderer : mainRenderer;
            renderer.Render(gameTime.ElapsedGameTime.TotalSeconds, GameState);
            base.Draw(gameTime);
        }
    }
}
