/*
 * Holds the player's current save record, a backup copy of it, and the rules that judge stats
 * against per-stat requirement entries. Stat changes go through AddStat or SetStat, which record
 * the first game-over result, clamp the value to that stat's range and then raise OnStatChanged.
 * CreateBackUp copies the current record into the backup, and RollBackSaveData copies it back and
 * saves, so the backup must be taken before the changes to undo. Save and Load store the record as
 * JSON under one PlayerPrefs key. GetPersonInterest sets the cached interest name that the later
 * flag helpers read, so it should run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Selbetia.UI.Status;

public class SaveDataHelper : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key under which Save writes and Load reads the JSON record.
	/// </summary>
	public static string SaveDataName = "selbetia";

	/// <summary>
	/// GetStatusRequirement scans this array in order and returns the first entry whose StatusType
	/// matches, so any later duplicate is ignored.
	/// </summary>
	public StatusRequirementData[] RequirementData;
	public SaveData CurrentSaveData;
	public StatChange OnStatChanged;
	/// <summary>
	/// Backup written by CreateBackUp and read by RollBackSaveData; it is exposed read-only through
	/// PreviousSaveData.
	/// </summary>
	protected SaveData _previousSaveData = new SaveData();
	/// <summary>
	/// Cached name set by GetPersonInterest and compared or looked up by getMaxFlagValue,
	/// getLastFlagValue, checkSelingkuh and GetLoveInterest.
	/// </summary>
	protected string _personInterest;

	/// <summary>
	/// Semester value that DefaultInfo writes into a reset record.
	/// </summary>
	[SerializeField]
	protected int _startSemester = 1;

	public SaveData PreviousSaveData
	{
		get
		{
			return _previousSaveData;
		}
	}

	/// <summary>
	/// Replaces the stats array, so it always has five entries afterwards, each set to 50.
	/// </summary>
	public void DefaultStat()
	{
		CurrentSaveData.Stats = new int[5];
		for(int i = 0; i < CurrentSaveData.Stats.Length; i++)
		{
			CurrentSaveData.Stats [i] = 50;
		}
	}

	public void DefaultInfo()
	{
		// The event strings, achievement list and last-open fields are only filled in when empty,
		// so their existing content survives a reset; the fields from Name down are reset
		// unconditionally.
		CurrentSaveData.mitaEvent = (CurrentSaveData.mitaEvent == string.Empty ? 			"0000" : CurrentSaveData.mitaEvent);
		CurrentSaveData.rikaEvent = (CurrentSaveData.rikaEvent == string.Empty ? 			"0000" : CurrentSaveData.rikaEvent);
		CurrentSaveData.agnesEvent = (CurrentSaveData.agnesEvent == string.Empty ? 			"0000" : CurrentSaveData.agnesEvent);
		CurrentSaveData.lenaEvent = (CurrentSaveData.lenaEvent == string.Empty ?    			"0000" : CurrentSaveData.lenaEvent);
		CurrentSaveData.achievementList = (CurrentSaveData.achievementList == string.Empty 
		                                   ? "00000000000000000000000000000000000000000000000000" : CurrentSaveData.achievementList);
		CurrentSaveData.lastOpenRate = (CurrentSaveData.lastOpenRate == string.Empty ? 		"000"  : CurrentSaveData.lastOpenRate);
		CurrentSaveData.lastOpenAds = (CurrentSaveData.lastOpenAds == string.Empty ? 	"000"  : CurrentSaveData.lastOpenAds);

		CurrentSaveData.Name = "Jomblo Hakiki";
		CurrentSaveData.Gender = "COWOK";
		CurrentSaveData.SchoolName = "SMA 00";
		CurrentSaveData.birthmonth = "1";
		CurrentSaveData.Day = 1;
		CurrentSaveData.Semester = _startSemester;
		CurrentSaveData.CurrentEventID = string.Empty;
		CurrentSaveData.RandomCount = 0;
		CurrentSaveData.CompletedEvent = 0;
		CurrentSaveData.GameOverState = (int)GAME_OVER.NO;

		// The lists are cleared rather than replaced, so they must already exist.
		CurrentSaveData.FlagName.Clear();
		CurrentSaveData.FlagValue.Clear();

		CurrentSaveData.ClearedEventIds.Clear();
		CurrentSaveData.UnfinishedRandomEventIds.Clear();
	}

	/// <summary>
	/// A zero delta returns early, so there is no clamp, no game-over check and no OnStatChanged
	/// call.
	/// </summary>
	public void AddStat(EStatusType type, int value)
	{
		if (value != 0)
		{
			CurrentSaveData.Stats[(int)type] += value;
			StatChanged(type);
		}
	}

	/// <summary>
	/// Unlike AddStat, this always runs StatChanged, even when the value does not change.
	/// </summary>
	public void SetStat(EStatusType type, int value)
	{
		CurrentSaveData.Stats[(int)type] = value;
		StatChanged(type);
	}

	/// <summary>
	/// Stats are checked in index order and the first result other than NO is returned. For
	/// example, if stats 1 and 3 both fail, stat 1's result wins.
	/// </summary>
	public GAME_OVER CheckStatsPass()
	{
		GAME_OVER result;

		for (int i = 0; i < CurrentSaveData.Stats.Length; i++)
		{
			result = CheckStatsPass((EStatusType)i);
			if (result != GAME_OVER.NO)
			{
				return result;
			}
		}

		return GAME_OVER.NO;
	}

	/// <summary>
	/// A stat with no requirement entry never yields game over.
	/// </summary>
	public GAME_OVER CheckStatsPass(EStatusType type)
	{
		StatusRequirementData req = GetStatusRequirement(type);
		return req == null ? GAME_OVER.NO : CurrentSaveData.CheckValueIsBetweenMinMax(req);
	}

    /// <summary>
    /// Returns false at the first stat whose NewSemesterMinValue check fails. Stats without an
    /// entry are skipped, so an empty RequirementData returns true.
    /// </summary>
    public bool CheckNewSemesterStatsPass()
    {
        for (int i = 0; i < CurrentSaveData.Stats.Length; i++)
        {
            StatusRequirementData req = GetStatusRequirement((EStatusType)i);
            if(req == null)
            { continue; }

            if (CurrentSaveData.CheckValueNewSemester((EStatusType)i, req.NewSemesterMinValue) == false)
            { return false; }
        }


        return true;
    }

	private void StatChanged(EStatusType type)
	{
		// The state is written only while it is still NO, so the first failure is kept and later
		// failures do not overwrite it. The check sees the value before it is clamped.
		GAME_OVER state = CheckStatsPass(type);
		if (state != GAME_OVER.NO && CurrentSaveData.GameOverState == (int)GAME_OVER.NO)
		{
			CurrentSaveData.GameOverState = (int)state;
		}
			
		// clamp status value
		var req = GetStatusRequirement(type);
		CurrentSaveData.Stats[(int)type] = Mathf.Clamp(CurrentSaveData.Stats[(int)type],
			req.MinMaxValue.x,
			req.MinMaxValue.y);

		// This test runs on the clamped value. If the range tops out at 100, an add that
		// overshoots is clamped to 100 and still triggers the achievement.
		if (type == EStatusType.Aka && CurrentSaveData.Stats[(int)type] == 100)
		{
			gpsController.Instance.checkAchievement("MAX_AKA");
		}

		if (OnStatChanged != null)
			OnStatChanged(type);
	}

	public void CreateBackUp()
	{
		// Copies field by field into the existing backup object, so later edits to the current
		// record do not reach it.
		CopySaveData(CurrentSaveData, _previousSaveData);
	}

	public void RollBackSaveData()
	{
		// Restores into the existing CurrentSaveData object, then saves so the stored copy matches
		// the restored state.
		CopySaveData(_previousSaveData, CurrentSaveData);
		Save();
	}

	public void Load()
    {
        // GetString returns an empty string when the key is absent, so CurrentSaveData is left
        // untouched when nothing has been saved.
        string strData = PlayerPrefs.GetString(SaveDataName);

        if (strData.Length > 0)
        {
            CurrentSaveData = JsonUtility.FromJson<SaveData>(strData);
        }
    }

    public void Save()
    {
		PlayerPrefs.SetString(SaveDataName, JsonUtility.ToJson(CurrentSaveData));
    }

    public void DeleteSaveData()
    {
        // Removes every PlayerPrefs key, not only SaveDataName.
        PlayerPrefs.DeleteAll();
    }

    public bool IsSaveExist()
    {
        // Reads the record held by GameController's instance. An empty name, or the default name
        // that DefaultInfo writes, counts as no save.
        if (GameController.Instance.SaveData.CurrentSaveData.Name == string.Empty || GameController.Instance.SaveData.CurrentSaveData.Name == "Jomblo Hakiki")
        { return false; }
        else { return true; }
    }

    /// <summary>
    /// Copies the scalars, then builds a new five-element stats array and refills the lists item by
    /// item, so target shares no array or list with source. Event strings and the achievement list
    /// are not copied.
    /// </summary>
    private void CopySaveData(SaveData source, SaveData target)
    {
        target.Name = source.Name;
        target.Gender = source.Gender;
        target.birthmonth = source.birthmonth;
        target.SchoolName = source.SchoolName;
        target.CurrentEventID = source.CurrentEventID;
        target.Day = source.Day;
        target.Semester = source.Semester;
        target.Language = source.Language;
        target.RandomCount = source.RandomCount;
        target.CompletedEvent = source.CompletedEvent;
        target.GameOverState = source.GameOverState;

        //copy stats
        target.Stats = new int[5];
        for(int i = 0; i < target.Stats.Length; i++)
        {
            target.Stats[i] = source.Stats[i];
        }
        if (target.FlagName == null)
        {
            target.FlagName = new List<string>();
        }

        if (target.FlagValue == null)
        {
            target.FlagValue = new List<int>();
        }

        if (target.ClearedEventIds == null)
        {
            target.ClearedEventIds = new List<string>();
        }

        if (target.UnfinishedRandomEventIds == null)
        {
            target.UnfinishedRandomEventIds = new List<string>();
        }

        target.FlagName.Clear();
        target.FlagValue.Clear();
        target.ClearedEventIds.Clear();
        target.UnfinishedRandomEventIds.Clear();

        // FlagName and FlagValue are parallel lists, and index i pairs a name with its value.
        for (int i = 0; i < source.FlagName.Count; i++)
        {
            target.FlagName.Add(source.FlagName[i]);
            target.FlagValue.Add(source.FlagValue[i]);
        }

        for (int i = 0; i < source.ClearedEventIds.Count; i++)
        {
            target.ClearedEventIds.Add(source.ClearedEventIds[i]);
        }

        for (int i = 0; i < source.UnfinishedRandomEventIds.Count; i++)
        {
            target.UnfinishedRandomEventIds.Add(source.UnfinishedRandomEventIds[i]);
        }
    }

    /// <summary>
    /// Each comma-separated part must pass CheckRequirement. A null or empty string passes, and the
    /// first failing part ends the scan; for example, "a,b" checks "a" and then "b".
    /// </summary>
    public bool CheckRequirementValid(string requirementData)
    {
        if (string.IsNullOrEmpty(requirementData))
        {
            return true;
        }

        string[] requirements = requirementData.Split(',');

        for (int i = 0; i < requirements.Length; i++)
        {
            if (CurrentSaveData.CheckRequirement(requirements[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

	public StatusRequirementData GetStatusRequirement(EStatusType type)
	{
		for(int i = 0; i < RequirementData.Length; i++)
		{
			if(RequirementData[i].StatusType == type)
			{ return RequirementData[i]; }
		}

		return null;
	}

	/// <summary>
	/// Builds one "name:value" line per flag. The result is an empty string when there are no
	/// flags.
	/// </summary>
	public string getFlagValue()
	{
		string result = string.Empty;
		if (CurrentSaveData.FlagValue.Count > 0)
		{
			for (int i = 0; i < CurrentSaveData.FlagValue.Count; i++)
			{
				result += CurrentSaveData.FlagName [i] + ":" + CurrentSaveData.FlagValue [i] + "\n";
			}
		}

		return result;
	}

	/// <summary>
	/// Takes the largest flag value, or 0 when there are none or all are negative. It returns 0
	/// instead when the cached interest is the best-friend name for the current gender.
	/// </summary>
	public int getMaxFlagValue()
	{
		int result = 0;
			for (int i = 0; i < CurrentSaveData.FlagValue.Count; i++)
			{
				result = result <= CurrentSaveData.FlagValue[i] ? CurrentSaveData.FlagValue[i] : result;
			}
			
			string bestFriend =  (CurrentSaveData.Gender == "COWOK" ? Constants.BEST_MALE_FRIEND_NAME : Constants.BEST_FEMALE_FRIEND_NAME);
			return (_personInterest == bestFriend ? 0 : result);
	}

	public int getLastFlagValue()
	{
		return CurrentSaveData.GetFlagValueByName (_personInterest);
	}

	/// <summary>
	/// Compares a value captured earlier through getLastFlagValue with the current value for the
	/// same cached name; any drop triggers the achievement.
	/// </summary>
	public void checkSelingkuh(int lastFlagValue)
	{
		int currFlagValue = CurrentSaveData.GetFlagValueByName (_personInterest);
		if(lastFlagValue > currFlagValue)
		{
			gpsController.Instance.checkAchievement ("SELINGKUH");
		}
	}

	public bool checkIsWarningStat()
	{
		bool result = false;
		// Mod warns only when low. The other stats warn at 20 or below and at 80 or above.
		result = CurrentSaveData.Stats [(int)EStatusType.Mod] <= 20 ? true : result;
		result = CurrentSaveData.Stats [(int)EStatusType.Aka] <= 20 || CurrentSaveData.Stats [(int)EStatusType.Aka] >= 80 ? true : result;
		result = CurrentSaveData.Stats [(int)EStatusType.Kes] <= 20 || CurrentSaveData.Stats [(int)EStatusType.Kes] >= 80 ? true : result;
		result = CurrentSaveData.Stats [(int)EStatusType.Mon] <= 20 || CurrentSaveData.Stats [(int)EStatusType.Mon] >= 80 ? true : result;
		result = CurrentSaveData.Stats [(int)EStatusType.Soc] <= 20 || CurrentSaveData.Stats [(int)EStatusType.Soc] >= 80 ? true : result;
		return result;
	}

	public string GetPersonInterest()
	{
		// A single pass stores the in-love flag's value in interestValue and tracks the strictly
		// largest of the other values, so the first flag wins a tie and values of 0 or below never
		// set an index.
		int maxFlagIndex = -1;
		int maxFlagValue = 0;
		int interestValue = 0;

		for (int i = 0; i < CurrentSaveData.FlagValue.Count; i++)
		{
			if (CurrentSaveData.FlagName[i] == Constants.IN_LOVE_FLAG)	{
				interestValue = CurrentSaveData.FlagValue[i];
			} else {
				maxFlagIndex = maxFlagValue < CurrentSaveData.FlagValue [i] ? i : maxFlagIndex;
				maxFlagValue = maxFlagValue < CurrentSaveData.FlagValue [i] ? CurrentSaveData.FlagValue [i] : maxFlagValue;
			}
		}

		// Starts from the best-friend name for the gender. The top flag replaces it only when its
		// value equals IN_RELATIONSHIP_VALUE, and from semester 5 on the in-love value must also
		// reach IN_LOVE_VALUE; in semester 6 with a lower in-love value, the best friend stays.
		_personInterest = CurrentSaveData.Gender == "COWOK" ? Constants.BEST_MALE_FRIEND_NAME : Constants.BEST_FEMALE_FRIEND_NAME;
		int semester = CurrentSaveData.Semester;
		if (maxFlagValue == Constants.IN_RELATIONSHIP_VALUE && maxFlagIndex > -1) {
			if (semester < 5 || (semester >= 5 && interestValue >= Constants.IN_LOVE_VALUE)) {
				_personInterest = CurrentSaveData.FlagName [maxFlagIndex];
			}
		}	

		// When the scene holds an object with this name, the scan results are shown in its Text
		// component.
		GameObject debugTextInterest = GameObject.Find ("debugText2");
		if (debugTextInterest)
		{
			debugTextInterest.GetComponent<Text> ().text = "mfv:" + maxFlagValue + "\nmi:" + maxFlagIndex + "\nintval:" + interestValue + "\n";
		}

		return _personInterest;
	}

	/// <summary>
	/// Reads only the first in-love flag and does not refresh the cache; it returns the cached name
	/// when the value reaches IN_LOVE_VALUE and null otherwise.
	/// </summary>
	public string GetLoveInterest()
	{
		int interestValue = 0;
		for (int i = 0; i < CurrentSaveData.FlagValue.Count; i++)
		{
			if (CurrentSaveData.FlagName[i] == Constants.IN_LOVE_FLAG)	
			{
				interestValue = CurrentSaveData.FlagValue[i];
				break;
			}
		}

		return interestValue >= Constants.IN_LOVE_VALUE ? _personInterest : null;
	}

	/// <summary>
	/// Advances the semester and resets per-semester progress, while stats, flags and game-over
	/// state carry over.
	/// </summary>
	public void NewSemester()
	{
		CurrentSaveData.Semester++;
		CurrentSaveData.Day = 1;
		CurrentSaveData.CurrentEventID = string.Empty;
		CurrentSaveData.RandomCount = 0;
		CurrentSaveData.CompletedEvent = 0;
		CurrentSaveData.UnfinishedRandomEventIds.Clear();
        CurrentSaveData.ClearedEventIds.Clear();
	}

	/// <summary>
	/// Appends without checking for ids already in the list.
	/// </summary>
	public void AddFinishedEvent(List<SemesterItem> finishedEvents)
	{
		for (int i = 0; i < finishedEvents.Count; i++)
		{
			CurrentSaveData.ClearedEventIds.Add(finishedEvents[i].EventID);
		}
	}
	
	public void UpdateCurrentEvent(string id)
	{
		CurrentSaveData.CurrentEventID = id;
	}

	/// <summary>
	/// Replaces the list's contents instead of appending to them.
	/// </summary>
	public void SetUnfinishedRandomEvent(List<SemesterItem> unfinishedRandomEvents)
	{
		CurrentSaveData.UnfinishedRandomEventIds.Clear();
		
		for (int i = 0; i < unfinishedRandomEvents.Count; i++)
		{
			CurrentSaveData.UnfinishedRandomEventIds.Add(unfinishedRandomEvents[i].EventID);
		}
	}

	/// <summary>
	/// Sets GameOverState to 10 and saves at once, so the result persists.
	/// </summary>
	public void GameWin()
	{
		CurrentSaveData.GameOverState = 10;
		Save();
	}

	/// <summary>
	/// Signature of OnStatChanged, which receives the stat whose value has just been clamped.
	/// </summary>
	public delegate void StatChange(EStatusType type);
}
