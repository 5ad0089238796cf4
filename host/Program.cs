using System;
using System.IO;

namespace Host
{
    /// <summary>
    /// Starts the game and reads one command a line from standard input.
    /// Options: --data FOLDER (saved settings, default ./save), --server URL (the game server; by
    /// default a server stand-in is started on this machine).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = Path.Combine(Environment.CurrentDirectory, "save");
            string serverUrl = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                {
                    dataPath = args[i + 1];
                }
                else if (args[i] == "--server")
                {
                    serverUrl = args[i + 1];
                }
            }

            HostGame game = new HostGame(dataPath, serverUrl);
            Console.Write(game.Start());
            string line;
            while (!game.Ended && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.Write(game.Execute(line));
                }
            }
            if (!game.Ended)
            {
                Console.Write(game.Execute("quit"));
            }
            return 0;
        }
    }
}
