using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the example's own scenes and host, as a player would type the commands,
/// with a new save folder for each game.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public Host Host { get; private set; }

    public Play(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Console.SetOut(output);
        Host = new Host(SaveFolder, output);
    }

    /// <summary>Runs the commands and gives what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Execute(c);
        return output.ToString().Substring(start);
    }

    /// <summary>A second start of the program on the same save.</summary>
    public void Restart()
    {
        Host.Dispose();
        Host = new Host(SaveFolder, output);
    }

    public static SaveDataHelper Save => GameController.Instance.SaveData;

    public void Dispose()
    {
        Host.Dispose();
        Console.SetOut(console);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
