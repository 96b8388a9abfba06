/*
 * Starts the game loop and disposes the game once Run returns.
 */
namespace Umbra
{
    public static class Program
    {
        public static void Main()
        {
            using (var game = new UmbraGame())
            {
                game.Run();
            }
        }
    }
}
