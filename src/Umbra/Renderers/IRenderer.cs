/*
 * Draws one frame of a game state, given the elapsed seconds.
 */
using Umbra.Core;

namespace Umbra
{
    public interface IRenderer
    {
        void Render(double elapsedTime, GameState currentState);
    }
}
