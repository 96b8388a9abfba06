/*
 * Holds the user-adjustable game settings and announces each change through events. Every property
 * setter does nothing when the value is unchanged. Otherwise it stores the value, raises that
 * property's own event with the new value, and then raises SettingChanged with the property name.
 * LoadFromDTO applies only the values present in a GameSettingsDTO, and ToDTO copies every setting
 * back into one.
 */
using Microsoft.Xna.Framework;
using System;

namespace Umbra
{
    public class GameSettings
    {
        /// <summary>
        /// Defaults used until a setter or LoadFromDTO changes them: a 1280x720 window, sensitivity
        /// 1, windowed, help shown and 10,000 lux.
        /// </summary>
        private int windowWidth = 1280;
        private int windowHeight = 720;
        private double mouseWheelSensitivity = 1;
        private bool isFullScreen;
        private bool showHelp = true;
        private int luxCount = 10000;

        public int LuxCount
        {
            get
            {
                return luxCount;
            }
            set
            {
                if (luxCount != value)
                {
                    luxCount = value;
                    LuxCountChanged(luxCount);
                    SettingChanged("LuxCount");
                }
            }
        }

        public double MouseWheelSensitivity
        {
            get
            {
                return mouseWheelSensitivity;
            }
            set
            {
                if (mouseWheelSensitivity != value)
                {
                    mouseWheelSensitivity = value;
                    MouseWheelSensitivityChanged(mouseWheelSensitivity);
                    SettingChanged("MouseWheelSensitivity");
                }
            }
        }

        public int WindowHeight
        {
            get
            {
                return windowHeight;
            }
            set
            {
                if (windowHeight != value)
                {
                    windowHeight = value;
                    WindowHeightChanged(windowHeight);
                    // Both size setters also raise WindowSizeChanged with the full current size,
                    // so listeners that need width and height together get both in one call.
                    WindowSizeChanged(windowWidth, windowHeight);
                    SettingChanged("WindowHeight");
                }
            }
        }

        public int WindowWidth
        {
            get
            {
                return windowWidth;
            }
            set
            {
                if (windowWidth != value)
                {
                    windowWidth = value;
                    WindowWidthChanged(windowWidth);
                    WindowSizeChanged(windowWidth, windowHeight);
                    SettingChanged("WindowWidth");
                }
            }
        }

        public bool ShowHelp
        {
            get
            {
                return showHelp;
            }
            set
            {
                if (showHelp != value)
                {
                    showHelp = value;
                    ShowHelpChanged(showHelp);
                    SettingChanged("ShowHelp");
                }
            }
        }

        public bool IsFullScreen
        {
            get
            {
                return isFullScreen;
            }
            set
            {
                if (isFullScreen != value)
                {
                    isFullScreen = value;
                    IsFullScreenChanged(isFullScreen);
                    SettingChanged("IsFullScreen");
                }
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so the setters can raise it without checking
        /// for null.
        /// </summary>
        public event Action<double> MouseWheelSensitivityChanged = c => { };
        public event Action<bool> IsFullScreenChanged = c => { };
        public event Action<bool> ShowHelpChanged = c => { };
        public event Action<int> WindowWidthChanged = c => { };
        public event Action<int> WindowHeightChanged = c => { };
        public event Action<int, int> WindowSizeChanged = (c, e) => { };
        public event Action<int> LuxCountChanged = c => { };
        public event Action<string> SettingChanged = c => { };

        public void LoadFromDTO(GameSettingsDTO dto)
        {
            if (dto.WindowWidth.HasValue)
            {
                // Width is applied before height, so loading 1920x1080 over 1280x720 raises
                // WindowSizeChanged with (1920, 720) and then (1920, 1080).
                WindowWidth = dto.WindowWidth.Value;
            }
            if (dto.WindowHeight.HasValue)
            {
                WindowHeight = dto.WindowHeight.Value;
            }
            if (dto.IsFullScreen.HasValue)
            {
                IsFullScreen = dto.IsFullScreen.Value;
            }
            if (dto.MouseWheelSensitivity.HasValue)
            {
                // Only this load path clamps sensitivity to 0..1, which keeps the camera's
                // per-unit zoom factor between 0.9989 and 0.9999; the property setter itself
                // accepts any value.
                MouseWheelSensitivity = MathHelper.Clamp((float)dto.MouseWheelSensitivity.Value, 0, 1);
            }
            if (dto.ShowHelp.HasValue)
            {
                ShowHelp = dto.ShowHelp.Value;
            }
            if (dto.LuxCount.HasValue)
            {
                // Lux count is clamped to 0..1,000,000 here; window sizes and full screen are
                // taken as given.
                LuxCount = MathHelper.Clamp(dto.LuxCount.Value, 0, 1000000);
            }
        }

        public GameSettingsDTO ToDTO()
        {
            // Every field is filled, so loading this DTO back sets each property and raises events
            // only for the ones that differ.
            return new GameSettingsDTO
            {
                WindowWidth = WindowWidth,
                WindowHeight = WindowHeight,
                IsFullScreen = IsFullScreen,
                MouseWheelSensitivity = MouseWheelSensitivity,
                ShowHelp = ShowHelp,
                LuxCount = LuxCount
            };
        }
    }

    /// <summary>
    /// Nullable fields let a partial settings record leave a setting unchanged; LoadFromDTO skips
    /// each null entry.
    /// </summary>
    public class GameSettingsDTO
    {
        public int? WindowWidth { get; set; }
        public int? WindowHeight { get; set; }
        public bool? IsFullScreen { get; set; }
        public double? MouseWheelSensitivity { get; set; }
        public bool? ShowHelp { get; set; }
        public int? LuxCount { get; set; }
    }
}
