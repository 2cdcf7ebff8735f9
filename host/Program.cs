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
            var host = new GameHost();
            host.Start(string.IsNullOrEmpty(dataDir) ? ".prefs" : dataDir);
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
