using System;
using System.IO;

/// <summary>
/// Starts the game as the engine would and reads commands, one a line, from standard input. The save
/// lives in the folder that GAME_SAVE_DIR names (./save when unset).
/// </summary>
public static class Program
{
    public static void Main()
    {
        string saveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        var host = new Host(saveFolder, Console.Out);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Execute(line);
        }
        host.Dispose();
    }
}
