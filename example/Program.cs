// The start: launches the game and reads a player's commands from standard input, one a line.
//   dotnet run --project example -- [--prefs FILE] [--seed N]
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "game.prefs";
            int seed = 1;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            }
            Host host = Host.Launch(prefs, seed);
            Console.WriteLine("Dinosaur game started (prefs: " + prefs + "). Type help for the commands.");
            Console.WriteLine(host.Run("show"));
            string line;
            while (!host.Quitted && (line = Console.ReadLine()) != null)
            {
                string output = host.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            if (!host.Quitted) host.Run("quit");
            return 0;
        }
    }
}
