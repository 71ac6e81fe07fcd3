// The start: builds the scene named by the first argument ("MainMenu" when none), then reads the player's commands from standard input, one a line,
// until `quit` or the end of input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost host = GameHost.Start(Console.Out, args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                host.Run(line);
            }
            return 0;
        }
    }
}
