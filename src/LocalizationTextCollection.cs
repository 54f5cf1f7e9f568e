using System;
using System.Collections.Generic;

/// <summary>
/// The localization table: each entry's ID is its Indonesian text, ENG its English text.
/// </summary>
[Serializable]
public class LocalizationTextCollection
{
    public List<LocalizationText> Collection = new List<LocalizationText>();
}

[Serializable]
public class LocalizationText
{
    public string ID;
    public string ENG;
}

/// <summary>
/// Told by LocalizationManager when the language changes.
/// </summary>
public interface LocalizationManagerListener
{
    void OnLanguageChanged();
}
