using System;
using System.Collections.Generic;

/// <summary>
/// A scene script: the background and character scenes to build, an optional story CG, and the two
/// answers with their next script and stat changes.
/// </summary>
[Serializable]
public class SceneScript
{
    public string GameEventID;
    public string BG;
    public string Sprites;
    public string CG = string.Empty;
    public string CGRequirement;
    public string BranchCheck;

    public string NextEventID_1;
    public string Answer_1;
    public int KES_1;
    public int MOD_1;
    public int SOC_1;
    public int AKA_1;
    public int MON_1;

    public string NextEventID_2;
    public string Answer_2;
    public int KES_2;
    public int MOD_2;
    public int SOC_2;
    public int AKA_2;
    public int MON_2;
}

/// <summary>
/// A story CG: the CG scenes shown one after another.
/// </summary>
[Serializable]
public class ScriptStoryCG
{
    public List<StoryCGItem> Collection = new List<StoryCGItem>();
}

[Serializable]
public class StoryCGItem
{
    public string Background;
}
