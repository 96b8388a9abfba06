/*
 * Unit tests for GameSettings and the camera. LoadFromDTO must leave fields unset in the DTO alone
 * and clamp MouseWheelSensitivity to [0, 1] and LuxCount to [0, 1,000,000]. SettingChanged must
 * fire only for values that actually differ. The camera test drives the static MouseEvents with
 * made-up mouse states and expects zoom to keep the pointer's world point fixed and to stay within
 * limits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Starbound.Input;
using System.Collections.Generic;
using Xunit;

namespace Umbra.Tests
{
    public class SettingsAndCameraTests
    {
        [Fact]
        public void LoadFromDTOKeepsMissingFieldsAndClamps()
        {
            // Set to 800 so the test can check that it survives a DTO that leaves it unset; 720
            // and ShowHelp true are the expected defaults.
            var settings = new GameSettings { WindowWidth = 800 };

            settings.LoadFromDTO(new GameSettingsDTO { MouseWheelSensitivity = -2, LuxCount = 2_000_000 });

            Assert.Equal(800, settings.WindowWidth);
            Assert.Equal(720, settings.WindowHeight);
            Assert.True(settings.ShowHelp);
            Assert.Equal(0, settings.MouseWheelSensitivity);
            Assert.Equal(1_000_000, settings.LuxCount);
            settings.LoadFromDTO(new GameSettingsDTO { MouseWheelSensitivity = 5, LuxCount = -1 });
            Assert.Equal(1, settings.MouseWheelSensitivity);
            Assert.Equal(0, settings.LuxCount);
        }

        [Fact]
        public void SettingChangedIsRaisedOnlyOnARealChange()
        {
            var settings = new GameSettings();
            var changed = new List<string>();
            settings.SettingChanged += changed.Add;

            // Reloading the settings' own DTO changes nothing; the second load changes only
            // ShowHelp, because IsFullScreen is already false by default.
            settings.LoadFromDTO(settings.ToDTO());
            settings.LoadFromDTO(new GameSettingsDTO { ShowHelp = false, IsFullScreen = false });

            Assert.Equal(new[] { "ShowHelp" }, changed);
        }

        [Fact]
        public void WheelZoomsTheCameraAboutThePointerWithinItsLimits()
        {
            // MouseEvents keeps the previous wheel value in a static field across tests, so it is
            // reset to 0 before the camera subscribes.
            MouseEvents.Update(Wheel(0));
            var camera = new Camera(new GameSettings());
            var pointer = new Vector2(100, 600);
            var pointerInWorld = camera.Unproject(pointer);
            // M11 equals 2 divided by the visible width, so a larger value means a narrower,
            // zoomed-in view.
            var width = camera.Projection.M11;

            MouseEvents.Update(Wheel(120));

            Assert.True(camera.Projection.M11 > width);
            // Zooming about the pointer leaves the world point under it fixed, to one decimal
            // place.
            Assert.Equal(pointerInWorld.X, camera.Unproject(pointer).X, 1);
            Assert.Equal(pointerInWorld.Y, camera.Unproject(pointer).Y, 1);

            // A huge wheel move reaches the zoom-in limit: scale 0.25, so the visible width is 320
            // and M11 = 2/320.
            MouseEvents.Update(Wheel(120 * 100));
            Assert.Equal(2 / (1280 * 0.25f), camera.Projection.M11, 6);
            // ZoomOut moves the scale from 0.25 to 0.75; the two ZoomIn calls then stop at the
            // 0.25 floor.
            camera.ZoomOut();
            Assert.Equal(2 / (1280 * 0.75f), camera.Projection.M11, 6);
            camera.ZoomIn();
            camera.ZoomIn();
            Assert.Equal(2 / (1280 * 0.25f), camera.Projection.M11, 6);
            // A huge negative move reaches the other limit, scale 25, so M11 = 2/32000.
            MouseEvents.Update(Wheel(-120 * 100));
            Assert.Equal(2 / (1280 * 25f), camera.Projection.M11, 6);
        }

        private static MouseState Wheel(int value)
        {
            // The pointer stays at (100, 600) with all buttons released, and only the wheel value
            // varies.
            return new MouseState(100, 600, value, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }
    }
}
