/// <summary>
/// How a finished game ends: alone, or with one of the four love interests. The names are the
/// capitalised love interest names that GameWin parses.
/// </summary>
public enum WinType
{
    Jomblo,
    Mita,
    Rika,
    Agnes,
    Lena
}
