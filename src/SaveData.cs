using System;
using System.Collections.Generic;
using Selbetia.UI.Status;

/// <summary>
/// Everything a save holds. Stats is indexed by EStatusType; FlagName and FlagValue are parallel
/// lists.
/// </summary>
[Serializable]
public class SaveData
{
    public string Name = string.Empty;
    public string Gender = string.Empty;
    public string SchoolName = string.Empty;
    public string birthmonth = string.Empty;
    public string Language = string.Empty;
    public bool languageDone;

    public int Day;
    public int Semester;
    public string CurrentEventID = string.Empty;
    public int RandomCount;
    public int CompletedEvent;
    public int GameOverState;

    public int[] Stats = new int[5];

    public List<string> FlagName = new List<string>();
    public List<int> FlagValue = new List<int>();
    public List<string> ClearedEventIds = new List<string>();
    public List<string> UnfinishedRandomEventIds = new List<string>();

    public string mitaEvent = string.Empty;
    public string rikaEvent = string.Empty;
    public string agnesEvent = string.Empty;
    public string lenaEvent = string.Empty;
    public string achievementList = string.Empty;
    public string lastOpenRate = string.Empty;
    public string lastOpenAds = string.Empty;

    public bool rateDone;
    public int isLogin;
    public int cheatSemester;
    public int countEndGame;
    public int countOpen;

    /// <summary>
    /// NO while the stat is strictly inside MinMaxValue. At or below the minimum it gives the stat's
    /// MIN_ game over (LOW_AKA for Aka); at or above the maximum its MAX_ game over, but only when
    /// GameOverWhenOverMax is set.
    /// </summary>
    public GAME_OVER CheckValueIsBetweenMinMax(StatusRequirementData req)
    {
        int value = Stats[(int)req.StatusType];
        if (value <= req.MinMaxValue.x)
        {
            switch (req.StatusType)
            {
                case EStatusType.Aka: return GAME_OVER.LOW_AKA;
                case EStatusType.Kes: return GAME_OVER.MIN_KES;
                case EStatusType.Mod: return GAME_OVER.MIN_MOD;
                case EStatusType.Mon: return GAME_OVER.MIN_MON;
                case EStatusType.Soc: return GAME_OVER.MIN_SOC;
            }
        }
        else if (value >= req.MinMaxValue.y && req.GameOverWhenOverMax)
        {
            switch (req.StatusType)
            {
                case EStatusType.Kes: return GAME_OVER.MAX_KES;
                case EStatusType.Mod: return GAME_OVER.MAX_MOD;
                case EStatusType.Mon: return GAME_OVER.MAX_MON;
                case EStatusType.Soc: return GAME_OVER.MAX_SOC;
            }
        }
        return GAME_OVER.NO;
    }

    public bool CheckValueNewSemester(EStatusType type, int minValue)
    {
        return Stats[(int)type] >= minValue;
    }

    /// <summary>
    /// A requirement reads "Name:N" and passes when flag Name is at least N.
    /// </summary>
    public bool CheckRequirement(string requirement)
    {
        string[] parts = requirement.Split(':');
        return GetFlagValueByName(parts[0].Trim()) >= int.Parse(parts[1]);
    }

    /// <summary>
    /// Adds one to the flag, new flags starting at one. "Interest_X" adds one to the flag
    /// "Interest" instead, unless X is "null", the scripts' word for none.
    /// </summary>
    public void AddFlag(string name)
    {
        if (name.StartsWith(Constants.IN_LOVE_FLAG + "_"))
        {
            if (name.Substring(Constants.IN_LOVE_FLAG.Length + 1) == "null")
            {
                return;
            }
            name = Constants.IN_LOVE_FLAG;
        }

        int index = FlagName.IndexOf(name);
        if (index < 0)
        {
            FlagName.Add(name);
            FlagValue.Add(1);
        }
        else
        {
            FlagValue[index]++;
        }
    }

    public int GetFlagValueByName(string name)
    {
        int index = FlagName.IndexOf(name);
        return index < 0 ? 0 : FlagValue[index];
    }

    public void SetCompletedEvent(int completedEvent)
    {
        CompletedEvent = completedEvent;
    }

    public void addCountOpen()
    {
        countOpen++;
    }
}
