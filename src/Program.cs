using System;

namespace jamProject
{
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Disposing the game frees its graphics and audio when Run returns.
            using (var game = new Game1())
                game.Run();
        }
    }
}
