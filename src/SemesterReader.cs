using System;
using System.Collections.Generic;

/// <summary>
/// A semester or ending script: its rows in play order. A row with an empty EventID closes a
/// random block.
/// </summary>
[Serializable]
public class SemesterReader
{
    public List<SemesterItem> data = new List<SemesterItem>();
}

/// <summary>
/// One event row. A class, so the rows are changed in place and removed by reference. A string
/// absent from the script stays null.
/// </summary>
[Serializable]
public class SemesterItem
{
    public string EventID;
    public string NextEventID;
    public string NextEventIfRequirementFail;
    public string Requirement;
    public bool Multibranch;

    public string Question;
    public string Answer_1;
    public string Answer_2;

    public int AKA_1;
    public int KES_1;
    public int MOD_1;
    public int MON_1;
    public int SOC_1;

    public int AKA_2;
    public int KES_2;
    public int MOD_2;
    public int MON_2;
    public int SOC_2;

    public string Flag;
    public string Interest;

    public string CG;
    public string Character;
    public string Face;
    public string Background;
    public string BGM;
    public string DisplayName;

    public bool Answered;
    public bool stillAnimating;
}
