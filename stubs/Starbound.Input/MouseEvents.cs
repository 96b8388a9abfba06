// Stand-in for the Starbound.Input library, which no package registry serves:
// only the mouse wheel event that Umbra's Camera listens to.
using Microsoft.Xna.Framework.Input;
using System;

namespace Starbound.Input
{
    public class MouseWheelEventArgs : EventArgs
    {
        public MouseState Current { get; }
        public int Delta { get; }

        public MouseWheelEventArgs(MouseState current, int delta)
        {
            Current = current;
            Delta = delta;
        }
    }

    public static class MouseEvents
    {
        private static int previousScrollWheelValue;

        public static event EventHandler<MouseWheelEventArgs> MouseWheelMoved = (sender, e) => { };

        public static void Update(MouseState current)
        {
            var previous = previousScrollWheelValue;
            previousScrollWheelValue = current.ScrollWheelValue;
            if (current.ScrollWheelValue != previous)
            {
                MouseWheelMoved(null, new MouseWheelEventArgs(current, current.ScrollWheelValue - previous));
            }
        }
    }
}
