/*
 * End-to-end tests that run the real game once and script a user's input through xdotool at fixed
 * update frames. The run records window size, back-buffer screenshots, lux positions, wheel deltas
 * and alert counts. UmbraGameRun is an xUnit class fixture, so every test in UmbraGameTests reads
 * that single run. The run writes settings.json into a temporary working folder before starting
 * and reads it back after exit. Parallel tests are disabled because the run changes the process's
 * current directory, and MouseEvents keeps static state.
 */
using Microsoft.Xna.Framework;
using Starbound.Input;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Umbra.Tests
{
    // One run of UmbraGame, as Program starts it, in a temporary folder with its own settings.json;
    // a user's input comes through xdotool, so it runs under Xvfb. MonoGame allows one game a process.
    public class UmbraGameRun : IDisposable
    {
        public const int Width = 800;
        public const int Height = 600;
        public const int LuxCount = 2000;

        /// <summary>
        /// Saved so Dispose can restore it, because the constructor moves the process into the
        /// temporary folder, where UmbraGame's relative settings.json path will resolve.
        /// </summary>
        private readonly string startFolder = Directory.GetCurrentDirectory();
        private readonly string folder = Directory.CreateTempSubdirectory("umbra").FullName;

        public ScriptedGame Game { get; }
        public Point WindowSize { get; private set; }
        public Color[] Splash { get; private set; }
        public Color[] Main { get; private set; }
        public Color[] AfterF1 { get; private set; }
        public Core.Vector2 FirstLuxAtStart { get; private set; }
        public Core.Vector2 FirstLuxLater { get; private set; }
        public int WheelDelta { get; private set; }
        public int AlertAfterLeftClick { get; private set; }
        /// <summary>
        /// Starts at -1, so a run that never reaches frame 198 fails the expected 0.
        /// </summary>
        public int AlertAfterRightClick { get; private set; } = -1;
        public GameSettingsDTO WrittenSettings { get; }

        public UmbraGameRun()
        {
            Directory.SetCurrentDirectory(folder);
            File.WriteAllText("settings.json", JsonSerializer.Serialize(new GameSettingsDTO { WindowWidth = Width, WindowHeight = Height, LuxCount = LuxCount }));
            // Adds up every wheel delta that the game's Update reports through MouseEvents.
            MouseEvents.MouseWheelMoved += (sender, e) => WheelDelta += e.Delta;

            Game = new ScriptedGame(Step);
            // Run blocks until Step calls Exit at frame 198, so every recorded value is set by the
            // time the constructor returns.
            Game.Run();
            // Read after Run, so it holds the last write made by SettingChanged, the one caused by
            // F1.
            WrittenSettings = JsonSerializer.Deserialize<GameSettingsDTO>(File.ReadAllText("settings.json"));
        }

        private void Step(int frame)
        {
            // ClientBounds is in screen coordinates, the same ones xdotool uses, so frame 1 puts
            // the pointer at the window's centre.
            var window = Game.Window.ClientBounds;
            // Each press and release falls on a separate frame. X11 button 4 is one step of the
            // wheel upwards, and buttons 1 and 3 are left and right.
            var input = frame switch
            {
                1 => $"mousemove {window.Center.X} {window.Center.Y}",
                150 => "keydown F1",
                160 => "keyup F1",
                170 => "click 4",
                180 => "mousedown 1",
                185 => "mouseup 1",
                190 => "mousedown 3",
                195 => "mouseup 3",
                _ => null
            };
            if (input != null)
            {
                // Waits for xdotool to exit before the game moves on to later frames.
                Process.Start("xdotool", input).WaitForExit();
            }

            // At MonoGame's default of 60 updates a second, frame 30 falls within the two-second
            // splash and 140 after it. Frame 165 follows F1, 188 the left click, and 198 the right
            // click.
            switch (frame)
            {
                case 0:
                    WindowSize = window.Size;
                    // Position is a struct, so this is a snapshot that later movement does not
                    // change.
                    FirstLuxAtStart = Game.GameState.Lux.First().Position;
                    break;
                case 30:
                    Splash = Game.Frame;
                    break;
                case 140:
                    Main = Game.Frame;
                    FirstLuxLater = Game.GameState.Lux.First().Position;
                    break;
                case 165:
                    AfterF1 = Game.Frame;
                    break;
                case 188:
                    AlertAfterLeftClick = Game.GameState.Lux.Count(l => l.IsAlert);
                    break;
                case 198:
                    AlertAfterRightClick = Game.GameState.Lux.Count(l => l.IsAlert);
                    Game.Exit();
                    break;
            }
        }

        public void Dispose()
        {
            Game.Dispose();
            // Restored before the folder is deleted, so the process is not left in a removed
            // directory.
            Directory.SetCurrentDirectory(startFolder);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Calls the script after every base Update and captures the back buffer after every base
        /// Draw.
        /// </summary>
        public class ScriptedGame : UmbraGame
        {
            private readonly Action<int> step;
            /// <summary>
            /// Step receives the number of Updates before this one: 0 on the first.
            /// </summary>
            private int frame;

            public Color[] Frame { get; private set; }
            public Color[] FirstMain { get; private set; }

            public ScriptedGame(Action<int> step)
            {
                this.step = step;
            }

            protected override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                step(frame++);
            }

            protected override void Draw(GameTime gameTime)
            {
                base.Draw(gameTime);
                // Sized from the fixture constants, which match the window because settings.json
                // sets 800x600; the buffer is filled row by row, so pixel (x, y) is at y × Width +
                // x.
                Frame = new Color[Width * Height];
                GraphicsDevice.GetBackBufferData(Frame);
                // Uses the same two-second threshold as UmbraGame's splash, so this keeps the
                // first frame drawn by the main renderer.
                if (FirstMain == null && gameTime.TotalGameTime.TotalSeconds >= 2)
                {
                    FirstMain = Frame;
                }
            }
        }
    }

    public class UmbraGameTests : IClassFixture<UmbraGameRun>
    {
        private readonly UmbraGameRun run;

        public UmbraGameTests(UmbraGameRun run)
        {
            this.run = run;
        }

        [Fact]
        public void StartsWithTheSettingsFileOnTheSplash()
        {
            Assert.Equal(new Point(UmbraGameRun.Width, UmbraGameRun.Height), run.WindowSize);
            Assert.Equal(UmbraGameRun.LuxCount, run.Game.GameState.Lux.Count());
            // More than 500 yellow pixels are expected in the 200x60 box at (300, 270), near the
            // centre, with none in the top-right title box and no blue above 60 anywhere.
            Assert.True(Yellow(run.Splash, 300, 270, 200, 60) > 500, "logo");
            Assert.Equal(0, Yellow(run.Splash, 650, 0, 150, 100));
            Assert.Equal(0, run.Splash.Count(c => c.B > 60));
        }

        [Fact]
        public void DrawsTheDriftingLuxAfterTheSplash()
        {
            // More bluish pixels than there are lux.
            Assert.True(run.Main.Count(c => c.B > 60) > UmbraGameRun.LuxCount);
            // Each lux is drawn with its own parameters from the first frame on, not the effect's defaults (a white screen).
            Assert.InRange(run.Game.FirstMain.Count(c => c.B > 60), UmbraGameRun.LuxCount, UmbraGameRun.Width * UmbraGameRun.Height / 2);
            // Core.Vector2 defines no equality of its own, so the comparison uses the struct's
            // default field-by-field Equals.
            Assert.NotEqual(run.FirstLuxAtStart, run.FirstLuxLater);
        }

        [Fact]
        public void OverlaysShowFpsTitleAndHelpUntilF1()
        {
            Assert.True(Yellow(run.Main, 0, 0, 150, 40) > 50, "FPS");
            Assert.True(Yellow(run.Main, 650, 0, 150, 100) > 50, "title");
            Assert.True(Yellow(run.Main, 0, 480, 140, 120) > 100, "help");
            // F1, pressed between frames 150 and 160, hides the help, so the bottom-left box falls
            // below 50 yellow pixels by frame 165.
            Assert.True(Yellow(run.AfterF1, 0, 480, 140, 120) < 50, "help after F1");
        }

        [Fact]
        public void F1ChangesShowHelpOnceAPressAndTheSettingIsWrittenBack()
        {
            // The single F1 press turns ShowHelp from its default true to false, and
            // SettingChanged saved that to the file.
            Assert.False(run.Game.Settings.ShowHelp);
            Assert.False(run.WrittenSettings.ShowHelp);
            Assert.Equal(UmbraGameRun.LuxCount, run.WrittenSettings.LuxCount);
        }

        [Fact]
        public void TheWheelReachesTheCameraThroughMouseEvents()
        {
            // xdotool's button 4 scrolls upwards, so the summed delta is expected to be positive.
            Assert.True(run.WheelDelta > 0);
        }

        [Fact]
        public void LeftClickWakesTheNearbyLuxAndRightClickPutsAllToSleep()
        {
            // A left click at the window's centre wakes the lux within AwakenDistance: at least
            // one, and at most 1000 of the 2000.
            Assert.InRange(run.AlertAfterLeftClick, 1, UmbraGameRun.LuxCount / 2);
            Assert.Equal(0, run.AlertAfterRightClick);
        }

        [Fact]
        public void FramesPerSecondCalculatorIsAComponentWhoseAveragesFollowTheFrameTimes()
        {
            Assert.Single(run.Game.Components.OfType<FramesPerSecondCalculator>());
            // A separate calculator, given 50 update and draw calls of 0.1 s each, should report
            // 1/0.1 = 10 FPS for both averages.
            var fps = new FramesPerSecondCalculator(run.Game, 4);
            var frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));
            for (var i = 0; i < 50; i++)
            {
                fps.Update(frame);
                fps.Draw(frame);
            }

            Assert.Equal(10, fps.AverageUpdateFPS, 3);
            Assert.Equal(10, fps.AverageDrawFPS, 3);
        }

        private static bool IsYellow(Color c)
        {
            // Red and green above 200 with blue below 60; the lux are counted separately by blue
            // above 60.
            return c.R > 200 && c.G > 200 && c.B < 60;
        }

        private static int Yellow(Color[] frame, int left, int top, int width, int height)
        {
            // Counts yellow pixels in the rectangle. Boxes must stay inside 800x600, or the index
            // runs past the frame.
            return Enumerable.Range(top, height)
                .SelectMany(y => Enumerable.Range(left, width).Select(x => frame[y * UmbraGameRun.Width + x]))
                .Count(IsYellow);
        }
    }
}
