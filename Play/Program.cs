// The start: `dotnet run --project Play -- [scene]` boots the game (ads, settings), loads the scene
// (default Opening) and plays it from commands on standard input, one a line; after each it prints
// what the player now sees and hears.
using System;
using System.IO;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            string scene = args.Length > 0 ? args[0] : "Opening";
            if (!Scenes.All.ContainsKey(scene))
            {
                Console.Error.WriteLine("unknown scene " + scene + "; scenes: " + string.Join(" ", Scenes.All.Keys));
                return 2;
            }
            Game.Boot(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
            Game.Load(scene);
            Console.Write(Game.Describe());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                bool go = Game.Run(line, out string error);
                if (error != null) Console.WriteLine(error);
                if (!go) break;
                Console.Write(Game.Describe());
            }
            return 0;
        }
    }
}
