using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        // Starts the game, then carries out one command per line of standard input until quit or its end.
        public static int Main()
        {
            var dataDir = Environment.GetEnvironmentVariable("COLORING_DATA");
            // COLORING_SCREEN=WIDTHxHEIGHT sets the screen (default 1920x1080).
            var screen = (Environment.GetEnvironmentVariable("COLORING_SCREEN") ?? "").Split('x');
            int width = 1920, height = 1080;
            if (screen.Length == 2 && int.TryParse(screen[0], out var w) && int.TryParse(screen[1], out var h)) { width = w; height = h; }
            var host = new GameHost();
            host.Start(string.IsNullOrEmpty(dataDir) ? ".prefs" : dataDir, width, height);
            Engine.Print("[host] ready");
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
                Engine.Safe(() => host.Exec(line));
            // Unity writes the prefs when the app ends.
            PlayerPrefs.Save();
            return 0;
        }
    }
}
