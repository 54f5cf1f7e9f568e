/*
 * Shows one stat as a number and a fill bar. On its first update it loads the stat's min/max range
 * from its status requirement, or uses 0–100 if there is none. It then compares the new value with
 * the last one shown to display a signed difference and fire a Positive or Negative animation
 * trigger. Finally it fills the bar from the saved stat, clamped to that range.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Selbetia.UI.Status
{
    public class StatusBar : MonoBehaviour
    {
        protected Animator _anim;
        
        [SerializeField] protected EStatusType _statusType;
        [SerializeField] protected TextMeshProUGUI _statusValue;
        [SerializeField] protected TextMeshProUGUI _differencesText;
        [SerializeField] protected Image _barImage;
        [SerializeField] protected Animator _barImageAnimator;
        [SerializeField] protected bool ShowValueCompare;

        /// <summary>
        /// -1 means nothing has been shown yet, so the first call displays the value without a
        /// difference animation.
        /// </summary>
        private int _currentValue = -1;

        /// <summary>
        /// (-1,-1) marks the range as not yet loaded. It is fetched once, on the first SetStatusBar
        /// call.
        /// </summary>
        private Vector2Int _minMaxStat = new Vector2Int(-1, -1);

        public EStatusType StatusType => _statusType;

        public void SetStatusBar(int barValue)
        {

            if (_minMaxStat.x == -1 && _minMaxStat.y == -1)
            {
                StatusRequirementData rq = GameController.Instance.SaveData.GetStatusRequirement(_statusType);
                _minMaxStat = rq == null ? new Vector2Int(0, 100) : rq.MinMaxValue;
            }

            int _newValue = barValue;
            // Example: showing 40 and then 55 sets "+15" and fires Positive. Equal values fire no
            // trigger and leave the old difference text in place.
            if (_anim != null && _currentValue != -1)
            {
                if (_currentValue > _newValue)
                {
                    _differencesText.text = "-" + (_currentValue - _newValue);
                    _anim.SetTrigger("Negative");
                }
                else if (_currentValue < _newValue)
                {
                    _differencesText.text = "+" + (_newValue - _currentValue);
                    _anim.SetTrigger("Positive");
                }
            }
            _currentValue = _newValue;

            _statusValue.text = _currentValue.ToString();
            if (ShowValueCompare)
            {
                _statusValue.text += "/" + _minMaxStat.y;
            }

            // The fill comes from the saved stat, not from barValue. With range 0–100, a stat of
            // 130 clamps to 100 and gives a fill of 1.
            float _curStat = Mathf.Clamp(GameController.Instance.SaveData.CurrentSaveData.Stats[(int)_statusType], _minMaxStat.x, _minMaxStat.y);
            _barImage.fillAmount = _curStat / _minMaxStat.y;
            if (_barImageAnimator)
            {
                _barImageAnimator.SetFloat("value", _curStat);
            }
        }

        public void SetStatusBar()
        {
            SetStatusBar(GameController.Instance.SaveData.CurrentSaveData.Stats[(int)_statusType]);
        }

        private void Awake()
        {
            // When the object has no Animator, _anim stays null and the difference text and
            // triggers are skipped.
            _anim = GetComponent<Animator>();
        }
    }
}
