using Selbetia.UI.Status;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// On the main menu's status panel: each time the panel opens, its bars show the saved stats,
    /// the save that Continue will load.
    /// </summary>
    public class StatusMenuController : MonoBehaviour
    {
        void OnEnable()
        {
            int[] stats = GameController.Instance.SaveData.CurrentSaveData.Stats;
            for (int i = 0; i < stats.Length; i++)
            {
                EventManager.Instance.Raise(new StatusBarEvent((EStatusType)i, stats[i]));
            }
        }
    }
}
