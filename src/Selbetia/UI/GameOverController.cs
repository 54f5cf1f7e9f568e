/*
 * Fills the end-of-game screen. On enable it labels the four buttons in English or in a second
 * language, depending on the saved Language setting. SetResult has two forms: one for a losing
 * condition and one for a win type, and each searches its inspector-set array for the entry with
 * that condition. The loss form passes the condition name to an achievement check, then sets the
 * title, an atlas sprite and the localized result text. The win form calls waitToClearCG with 1.5
 * and writes the localized win text. GameOverData and WinData pair a condition with an image name
 * and two text variants.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using UnityEngine.U2D;
using Selbetia.MainMenu;

namespace Selbetia.UI
{
    public class GameOverController : MonoBehaviour
    {
        [SerializeField] protected GameOverData[] _gameOverDatas;
        [SerializeField] protected WinData[] _gamewinDatas;
        [SerializeField] protected Image _resultImage;
        [SerializeField] protected Image _gameoverfaderImage;
        [SerializeField] protected TextMeshProUGUI _gameOverText;
        [SerializeField] protected TextMeshProUGUI _resultText;
        [SerializeField] protected SpriteAtlas _gameOverAtlas;
        [SerializeField] protected TextMeshProUGUI winText;
        public TextMeshProUGUI txtBtnRetry;
        public TextMeshProUGUI txtBtn2ndChance;
        public TextMeshProUGUI txtMainMenu;
        public TextMeshProUGUI txtShare;
        

        public void OnEnable()
        {
            // Only the exact string "English" selects English; any other value, including null,
            // falls through to the second language.
            if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
            {
                txtBtnRetry.text = "Retry from beginning";
                txtBtn2ndChance.text = "Second Chance";
                txtMainMenu.text = "Main Menu";
                txtShare.text = "Share";

            }
            else
            {
                txtBtnRetry.text = "Ulang dari awal";
                txtBtn2ndChance.text = "Kesempatan kedua";
                txtMainMenu.text = "Menu Utama";
                txtShare.text = "Bagikan";
            }
        }

        public void RestartGame()
        {
            GameController.Instance.StateMainMenu_NewGame();
        }

        public void SetResult(GAME_OVER gameOverResult)
        {
            gpsController.Instance.checkAchievement(gameOverResult.ToString());

            // The loop never breaks, so if several entries share a condition the last one wins. If
            // nothing matches, the title, image and text keep whatever they showed before.
            for (int i = 0; i < _gameOverDatas.Length; i++)
            {
                if (_gameOverDatas[i].Condition == gameOverResult)
                {
                    _gameOverText.text = "GAME OVER";
                    _resultImage.sprite = _gameOverAtlas.GetSprite(_gameOverDatas[i].ImageName);
                    // Text holds the non-English variant and engText the English one, chosen by
                    // the same exact "English" test as OnEnable.
                    _resultText.text = GameController.Instance.SaveData.CurrentSaveData.Language == "English" ? _gameOverDatas[i].engText : _gameOverDatas[i].Text ;
                }
            }
        }

        public void SetResult(WinType gameOverResult)
        {
            GameController.Instance.waitToClearCG(1.5f);
            for (int i = 0; i < _gamewinDatas.Length; i++)
            {
                if (_gamewinDatas[i].Condition == gameOverResult)
                {
                    Debug.Log( _gamewinDatas[i].Text);
                    // The inspector stores line breaks as the two characters backslash and n.
                    // Replace turns them into real newlines, so "A\nB" prints on two lines.
                    winText.text = (GameController.Instance.SaveData.CurrentSaveData.Language == "English" ? _gamewinDatas[i].engText: _gamewinDatas[i].Text ).Replace("\\n", "\n");
                }
            }
        }
    }

    [Serializable]
    public class GameOverData
    {
        public GAME_OVER Condition;
        public string ImageName;
        public string Text;
        public string engText;
    }

    [Serializable]
    public class WinData
    {
        public WinType Condition;
        public string ImageName;
        public string Text;
        public string engText;
    }
}
