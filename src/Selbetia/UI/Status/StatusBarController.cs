/*
 * Routes StatusBarEvent messages from the EventManager to the bar whose StatusType matches. It
 * subscribes in Awake and unsubscribes in OnDestroy. On enable it asks the in-game menu, if one is
 * assigned, to refresh all bars. StatusBarEvent carries a stat type and its new value.
 */
using UnityEngine;

namespace Selbetia.UI.Status
{
    public class StatusBarController : MonoBehaviour
    {
        [SerializeField] protected StatusBar[] _bars;
        public InGameMenuController igmp;

        public void Awake()
        {
            EventManager.Instance.AddListener<StatusBarEvent>(SetAStatusBar);
        }

        public void OnEnable()
        {
            if (igmp)
            {
                igmp.SetAllStatusBar();
            }
        }

        public void OnDestroy()
        {
            // The null check skips removal when the EventManager instance no longer exists.
            if(EventManager.Instance != null)
            {
                EventManager.Instance.RemoveListener<StatusBarEvent>(SetAStatusBar);
            }
        }

        public void SetAStatusBar(StatusBarEvent ev)
        {
            // Only the first bar of the matching type is updated; events for types with no bar are
            // ignored.
            for (int i = 0; i < _bars.Length; i++)
            {
                if(_bars[i].StatusType == ev.Type)
                {
                    _bars[i].SetStatusBar(ev.Value);
                    return;
                }
            }
        }
    }

    public class StatusBarEvent : GameEvent
    {
        public readonly EStatusType Type;
        public readonly int Value;

        public StatusBarEvent(EStatusType type, int value)
        {
            Type = type;
            Value = value;
        }
    }
}
