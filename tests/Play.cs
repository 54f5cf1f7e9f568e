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

    /// <summary>Everything printed so far.</summary>
    public string Printed => output.ToString();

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

    /// <summary>From the start to the main menu, choosing a language when one is given.</summary>
    public string ToMenu(string language = null)
    {
        return Run("wait 3") + (language == null ? "" : Run("tap " + language + "Button")) + Run("wait 12");
    }

    /// <summary>A new game from a new save, through the register form, with the tutorial skipped.</summary>
    public string NewGame(string language = "English", int gender = 1)
    {
        return ToMenu(language) + Run("tap NewGameButton", "wait 2", "call GameController StateRegister_Register Budi \"SMA 1\" " + gender + " 5", "wait 3", "tap SkipButton", "wait 4");
    }

    /// <summary>Answers the event on screen (1 or 2), or goes on from a CG or a narration, and waits for the next.</summary>
    public string Next(int answer = 1)
    {
        string button = GameObject.Find("Answer" + answer + "Button") ? "Answer" + answer + "Button" : GameObject.Find("CgButton") ? "CgButton" : "TextButton";
        return Run("tap " + button, "wait 4");
    }

    /// <summary>A second start on a saved game (see SaveAt), continued from the main menu.</summary>
    public string ResumeAt(int semester, string eventId, System.Action<SaveData> edit = null, string language = "English")
    {
        SaveAt(semester, eventId, edit, language);
        return ToMenu() + Run("tap ContinueButton", "wait 2", "tap ContinueGameButton", "wait 5");
    }

    /// <summary>
    /// A second start of the program on a saved game of Budi at SMA 1 at the given event of a
    /// semester, with the rows before it played.
    /// </summary>
    public void SaveAt(int semester, string eventId, System.Action<SaveData> edit = null, string language = "English")
    {
        Save.DefaultStat();
        Save.DefaultInfo();
        SaveData data = Save.CurrentSaveData;
        data.Name = "Budi";
        data.SchoolName = "SMA 1";
        data.Language = language;
        data.languageDone = true;
        data.Semester = semester;
        data.CurrentEventID = eventId;
        var rows = Script(language + "/COWOK_SEMESTER_" + semester).data;
        data.ClearedEventIds = rows.Take(rows.FindIndex(r => r.EventID == eventId) + 1).Select(r => r.EventID).Where(id => id != "").ToList();
        edit?.Invoke(data);
        Save.Save();
        Restart();
    }

    public static void Flags(SaveData data, string name, int value)
    {
        for (int i = 0; i < value; i++) data.AddFlag(name);
    }

    public static SemesterReader Script(string file)
    {
        return JsonUtility.FromJson<SemesterReader>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "TXT", file + ".txt")));
    }

    /// <summary>The row of the event on screen, from the script that the save names.</summary>
    public static SemesterItem Event()
    {
        SaveData data = Save.CurrentSaveData;
        string file = data.Language + "/" + data.Gender + "_SEMESTER_" + data.Semester;
        return Script(file).data.First(r => r.EventID == data.CurrentEventID);
    }

    public void Dispose()
    {
        Host.Dispose();
        Console.SetOut(console);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
