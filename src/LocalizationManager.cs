/*
 * Loads a JSON string table from Resources in Awake and returns each entry by ID in the language
 * held in the save data. languageIndex turns the saved language name into a position in each
 * entry's array. Listeners register with AddListener, and ChangeLanguage tells them to fetch their
 * text again through GetText.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    private RootController controller;

    /// <summary>
    /// Each ID maps to { ID, ENG }, so index 0 gives back the ID itself and index 1 the English
    /// text.
    /// </summary>
    private Dictionary<string, string[]> localizedDictionary = new Dictionary<string, string[]>();

	private Dictionary<string, int> languageIndex = new Dictionary<string, int>();

	private List<LocalizationManagerListener> listenerList = new List<LocalizationManagerListener>();

	void Awake()
    {
	    this.controller = GetComponent<RootController>();

		this.languageIndex.Add("Indonesia", 0);
		this.languageIndex.Add("English", 1);

        this.LoadDictionary();
    }

	/// <summary>
	///  Add listener list to LocalizationManager
	/// </summary>
	/// <param name="listener">listener</param>
	public void AddListener(LocalizationManagerListener listener)
	{
		this.listenerList.Add(listener);
	}

	public void RemoveListener(LocalizationManagerListener listener)
	{
		this.listenerList.Remove(listener);
	}

	public void LoadDictionary()
	{
		var locTextTable = Resources.Load("Localization") as TextAsset;

		var collection = JsonUtility.FromJson<LocalizationTextCollection>(locTextTable.text);

		// Dictionary.Add throws on a repeated ID, whether the file repeats one or LoadDictionary
		// runs again without RemoveDictionary first.
		foreach (var loc in collection.Collection)
		{
			this.localizedDictionary.Add(loc.ID, new string[] { loc.ID, loc.ENG });
		}
	}

	public void RemoveDictionary()
	{
		this.localizedDictionary.Clear();
	}
    
    /// <summary>
    /// Only notifies listeners. The new language must already be stored in the save data, because
    /// GetText reads it from there.
    /// </summary>
    public void ChangeLanguage()
    {
		// notify every registered listener of the language change
        foreach (var listener in this.listenerList)
        {
            listener.OnLanguageChanged();
        }
    }

	/// <summary>
	/// Get localized text by Id, make sure Id exists
	/// </summary>
	/// <param name="id">id</param>
	/// <returns></returns>
	public string GetText(string id)
	{
		if (this.localizedDictionary.ContainsKey(id))
		{
            // With Language "English" the index is 1 and the ENG text is returned. With
            // "Indonesia" it is 0 and the ID is returned.
            var index = this.languageIndex[this.controller.saveDataHelper.CurrentSaveData.Language];

			return this.localizedDictionary[id][index];
		}

		return string.Empty;
	}

	void OnDestroy()
	{
		this.RemoveDictionary();
	}
}
