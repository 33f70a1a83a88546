namespace GarlaRa
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Run returns when the game exits, and the game is then disposed.
            using (GarlaRaGame game = new GarlaRaGame())
            {
                game.Run();
            }

        }
    }
}
