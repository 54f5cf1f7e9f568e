/*
 * Debug actions that overwrite the five listed save-data stats at once with fixed presets. The
 * presets are 75 for Aka and 50 for the other four, all 5, or all 95. Each method writes straight
 * to the SaveData of the GameController singleton. No current value is read, so the preset fully
 * replaces it.
 */
using UnityEngine;

using Selbetia.UI.Status;

public class CheatController : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// The reset preset is the only one where the stats differ: Aka starts higher than the rest.
    /// </summary>
    public void ResetStats()
    {
        GameController.Instance.SaveData.SetStat(EStatusType.Aka, 75);
        GameController.Instance.SaveData.SetStat(EStatusType.Kes, 50);
        GameController.Instance.SaveData.SetStat(EStatusType.Mod, 50);
        GameController.Instance.SaveData.SetStat(EStatusType.Mon, 50);
        GameController.Instance.SaveData.SetStat(EStatusType.Soc, 50);
    }

    public void lowStats()
    {
        GameController.Instance.SaveData.SetStat(EStatusType.Aka, 5);
        GameController.Instance.SaveData.SetStat(EStatusType.Kes, 5);
        GameController.Instance.SaveData.SetStat(EStatusType.Mod, 5);
        GameController.Instance.SaveData.SetStat(EStatusType.Mon, 5);
        GameController.Instance.SaveData.SetStat(EStatusType.Soc, 5);
    }

    public void hiStats()
    {
        GameController.Instance.SaveData.SetStat(EStatusType.Aka, 95);
        GameController.Instance.SaveData.SetStat(EStatusType.Kes, 95);
        GameController.Instance.SaveData.SetStat(EStatusType.Mod, 95);
        GameController.Instance.SaveData.SetStat(EStatusType.Mon, 95);
        GameController.Instance.SaveData.SetStat(EStatusType.Soc, 95);
    }
}
