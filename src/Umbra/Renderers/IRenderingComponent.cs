/*
 * A drawable layer that takes frame time, state and settings, and carries an enabled flag.
 */
using Umbra.Core;

namespace Umbra
{
    public interface IRenderingComponent
    {
        bool IsEnabled { get; }

        void Render(double elapsedTime, GameState currentState, GameSettings gameSettings);
    }
}
