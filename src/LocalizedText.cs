using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its Text in the saved language and follows a language change. The text set in the scene
/// is the localization ID, the Indonesian text, which stays while no language is chosen.
/// </summary>
public class LocalizedText : MonoBehaviour, LocalizationManagerListener
{
    private Text _text;
    private string _id;
    private LocalizationManager _manager;

    void Awake()
    {
        _text = GetComponent<Text>();
        _id = _text.text;
        _manager = GameController.Instance.GetComponent<LocalizationManager>();
        _manager.AddListener(this);
    }

    void OnEnable()
    {
        OnLanguageChanged();
    }

    void OnDestroy()
    {
        _manager.RemoveListener(this);
    }

    public void OnLanguageChanged()
    {
        if (GameController.Instance.SaveData.CurrentSaveData.Language != string.Empty)
        {
            _text.text = _manager.GetText(_id);
        }
    }
}
