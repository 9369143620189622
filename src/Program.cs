/*
 * Runs Game1 with a VirtualGamePad component, whose buttons follow the keyboard every frame.
 */
namespace OneNightTwoCrazies
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new Game1())
            {
                game.Components.Add(new VirtualGamePad(game));
                game.Run();
            }
        }
    }
}
