// The start: builds the "MainMenu" scene, then reads the player's commands from standard input, one a line,
// until `quit` or the end of input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost host = GameHost.Start(Console.Out);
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
