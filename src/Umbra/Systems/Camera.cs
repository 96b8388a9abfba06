/*
 * Supplies orthographic view and projection matrices for a camera looking straight down the z axis
 * at a 2D target, and maps mouse pixels to world points. Zoom is held in scale, in world units per
 * pixel. The mouse wheel changes it while keeping the point under the cursor fixed, ZoomIn and
 * ZoomOut also change it, and every change is clamped to 0.25..25.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Starbound.Input;
using System;

namespace Umbra
{
    public class Camera : ICamera
    {
        private readonly GameSettings settings;

        private readonly double minimumZoomLevel = 0.25;
        private readonly double maximumZoomLevel = 25;

        private double scale = 5;
        private Vector2 target = new Vector2(0, 0);

        public Matrix View
        {
            get
            {
                return Matrix.CreateLookAt(new Vector3(target.X, target.Y, 100),
                     new Vector3(target.X, target.Y, 0),
                     new Vector3(0, 1, 0));
            }
        }

        public Matrix Projection
        {
            get
            {
                return Matrix.CreateOrthographic(settings.WindowWidth * (float)scale, settings.WindowHeight * (float)scale, 1, 200);
            }
        }

        public Camera(GameSettings settings)
        {
            this.settings = settings;
            MouseEvents.MouseWheelMoved += MouseWheelMoved;
        }

        public Vector2 Unproject(Vector2 mousePosition)
        {
            var nearSource = new Vector3(mousePosition.X, mousePosition.Y, 0f);
            var farSource = new Vector3(mousePosition.X, mousePosition.Y, 1f);

            var nearPoint = new Viewport(0, 0, settings.WindowWidth, settings.WindowHeight).Unproject(nearSource, Projection, View, Matrix.Identity);
            var farPoint = new Viewport(0, 0, settings.WindowWidth, settings.WindowHeight).Unproject(farSource, Projection, View, Matrix.Identity);
            var direction = farPoint - nearPoint;
            direction.Normalize();

            var ray = new Ray(nearPoint, direction);
            // With an orthographic projection the near and far points share X and Y, so the result
            // is the near point's X and Y.
            var zFactor = ray.Position.Z / ray.Direction.Z;
            return new Vector2(ray.Position.X + ray.Direction.X * zFactor, ray.Position.Y + ray.Direction.Y * zFactor);
        }

        private void MouseWheelMoved(object sender, MouseWheelEventArgs e)
        {
            var mousePositionInWorld = Unproject(e.Current.Position.ToVector2());

            var oldScale = scale;
            var delta = e.Delta;
            // Each wheel unit multiplies scale by 0.9999 - 0.001 * sensitivity; at sensitivity 1 a
            // delta of 120 gives about 0.876, so scale 5 drops to about 4.38, zooming in.
            while (delta > 0)
            {
                delta--;
                scale *= 0.9999 - 0.001 * settings.MouseWheelSensitivity;
            }
            while (delta < 0)
            {
                delta++;
                scale /= 0.9999 - 0.001 * settings.MouseWheelSensitivity;
            }
            scale = MathHelper.Clamp((float)scale, (float)minimumZoomLevel, (float)maximumZoomLevel);

            // Taken after clamping, so the target shift matches the scale actually applied.
            var actualDelta = oldScale / scale;

            var normal = target - mousePositionInWorld;
            // Shrinks the target's offset from the cursor point by that ratio: target (0,0),
            // cursor (100,0) and scale 5 to 4 give target (20,0), leaving (100,0) under the
            // cursor.
            target = mousePositionInWorld + normal / (float)actualDelta;
        }

        public void ZoomIn()
        {
            scale -= 0.5;
            scale = MathHelper.Clamp((float)scale, (float)minimumZoomLevel, (float)maximumZoomLevel);
        }

        public void ZoomOut()
        {
            scale += 0.5;
            scale = MathHelper.Clamp((float)scale, (float)minimumZoomLevel, (float)maximumZoomLevel);
        }
    }
}
