/*
 * Runs the main menu. Start loads the save, sets the continue and profile buttons, and then either
 * shows the language panel or starts music and scrolls the background up until endScroll reveals
 * the menu. Choosing a language saves it and fades out the loading sprite before the same scroll
 * runs. Once justOpen is false, clicking this object's collider skips the scroll. Panel buttons
 * switch GameObjects directly or through fadingBlack, which darkens faderImage, runs a callback
 * while the screen is black, fades back and runs a second callback. New, cheat and continued games
 * go to GameController state methods after cheatSemester is set.
 */
using Framework;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace Selbetia.MainMenu
{
    public class MainMenuController : MonoBehaviour
    {
        [SerializeField]
        protected Button _continueButton;
        [SerializeField]
        protected StatusMenuController _statusController;

        public GameObject bgScroll;
        public GameObject canvasMain;
        public GameObject panelMainMenu;
        public GameObject panelNewGame;
        public GameObject panelLanguage;
        public GameObject panelExtras;
        public SpriteRenderer imgLoading;
        public GameObject panelProfile;
        public GameObject panelWarningNew;
        public GameObject panelStatus;
        public GameObject panelSetting;
        public GameObject panelCredits;
        public GameObject panelMoreGames;
        public GameObject panelClose;

        public Button btnProfile;
        public Button btnAchievement;

        /// <summary>
        /// Collider on this object that receives OnMouseDown; it is disabled after the first skip
        /// so later clicks do nothing.
        /// </summary>
        BoxCollider2D boxColl;
        /// <summary>
        /// Cached Vector3.up, used both as the scroll direction and to place bgScroll at y -6 and y
        /// 10.
        /// </summary>
        Vector3 v3up;
        private Text debugText;

        /// <summary>
        /// Overlay that fadingBlack and fadingWhite tween; it is active only while a fade sequence
        /// runs.
        /// </summary>
        public Image faderImage;

        #region Manager
        void Awake()
        {
        }
        #endregion

        public void Start()
        {
            // Requires a scene object named "debugText" with a Text component, because Find
            // returns null otherwise and GetComponent would then throw.
            debugText = GameObject.Find("debugText").GetComponent<Text>();
            boxColl = GetComponent<BoxCollider2D>();
            v3up = Vector3.up;
            // Scrolling starts at y -6; scrollingBg and endScroll both finish at y 10.
            bgScroll.transform.position = v3up * -6f;

            // Must run before any CurrentSaveData field is read below.
            GameController.Instance.SaveData.Load();

            // A save counts as continuable only with a non-empty name other than "Jomblo Hakiki"
            // and GameOverState NO; NewGame and NewGameCheat test the same three conditions.
            if (GameController.Instance.SaveData.CurrentSaveData.Name == string.Empty || GameController.Instance.SaveData.CurrentSaveData.Name == "Jomblo Hakiki" || GameController.Instance.SaveData.CurrentSaveData.GameOverState != (int)GAME_OVER.NO)
            {
                btnProfile.interactable = false;
                _continueButton.interactable = false;
            }
            else
            {
                btnProfile.interactable = true;
                _continueButton.interactable = true;
            }

            canvasMain.SetActive(true);
            // The menu panel stays hidden until endScroll shows it.
            panelMainMenu.SetActive(false);

            // On first launch the music and scroll wait: ChangeLanguage starts them through
            // loadFade.
            if (!GameController.Instance.SaveData.CurrentSaveData.languageDone)
            {
                openLanguage();
            }
            else
            {
                SoundManager.PlayBackgroundMusic("test1", true, false);
                StartCoroutine(scrollingBg());
            }
        }

        /// <summary>
        /// Lowers alpha by 0.5 per second from its current value; from 1 the loop ends after about
        /// 1.8 s, when alpha drops below 0.1. Alpha then snaps to 0, and music and scroll start as
        /// on a normal Start.
        /// </summary>
        IEnumerator loadFade()
        {
            Color colorTemp = imgLoading.color;
            while (imgLoading.color.a >= 0.1)
            {
                colorTemp.a -= 0.5f * Time.deltaTime;
                imgLoading.color = colorTemp;
                yield return null;
            }
            colorTemp.a = 0f;
            imgLoading.color = colorTemp;

            SoundManager.PlayBackgroundMusic("test1", true, false);
            StartCoroutine(scrollingBg());
            yield return null;
        }

        /// <summary>
        /// Moves up 1.75 units per second; the 16 units from -6 to 10 take about 9.1 s. The last
        /// frame may overshoot, so the position is clamped to exactly 10 before endScroll.
        /// </summary>
        IEnumerator scrollingBg()
        {
            while (bgScroll.transform.position.y < 10)
            {
                bgScroll.transform.position += v3up * 1.75f * Time.deltaTime;
                yield return null;
            }
            bgScroll.transform.position = v3up * 10f;
            endScroll();
            yield return null;
        }

        /// <summary>
        /// Reached either when the scroll finishes or from OnMouseDown, so it sets the full final
        /// state itself: loading sprite transparent, background at y 10, menu shown.
        /// </summary>
        void endScroll()
        {
            // Clearing justOpen is what lets OnMouseDown skip on later clicks.
            GameController.Instance.justOpen = false;

            Color colorTemp = imgLoading.color;
            colorTemp.a = 0f;
            imgLoading.color = colorTemp;
            bgScroll.transform.position = v3up * 10f;

            gpsController.Instance.startGPS();
            // Sign-in is requested only when isLogin is 1 or less; when it is not requested,
            // btnAchievement keeps its current interactable state.
            if (GameController.Instance.SaveData.CurrentSaveData.isLogin <= 1)
                gpsController.Instance.SignIn(callBackSignUpGoogle);

            // Shows isLogin, then 1 or 0 for whether the Play Games local user is authenticated.
            debugText.text = GameController.Instance.SaveData.CurrentSaveData.isLogin.ToString() + "-" + (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated ? "1" : "0");
            canvasMain.SetActive(true);
            panelMainMenu.SetActive(true);

            GameController.Instance.stateMainMenu_animator.Play("Base.UI_MainMenu_Default");
        }

        /// <summary>
        /// Receives the SignIn result: true makes the achievement button usable, and false disables
        /// it.
        /// </summary>
        void callBackSignUpGoogle(bool check)
        {
            if (check)
            {
                btnAchievement.interactable = true;
            }
            else
            {
                btnAchievement.interactable = false;
            }
            debugText.text = GameController.Instance.SaveData.CurrentSaveData.isLogin.ToString();
        }

        void OnMouseDown()
        {
            // The scroll coroutines are stopped first, so endScroll runs only once.
            if (!GameController.Instance.justOpen)
            {
                StopAllCoroutines();
                endScroll();
                // With the collider off, OnMouseDown is no longer called, so the skip happens
                // once.
                boxColl.enabled = false;
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is ignored while any listed panel is open. panelClose is in the list, so
                // a second Escape does not reopen it.
                if (!panelNewGame.activeSelf && !panelLanguage.activeSelf
                    && !panelExtras.activeSelf && !panelProfile.activeSelf
                    && !panelWarningNew.activeSelf
                    && !panelStatus.activeSelf && !panelSetting.activeSelf
                    && !panelCredits.activeSelf && !panelMoreGames.activeSelf
                    && !panelClose.activeSelf)
                {
                    openPanelCloseGames();
                }
            }
        }

        public void Save()
        {
        }

        public void NewGame()
        {
            // Clears any cheat semester left from an earlier NewGameCheat, so a plain new game
            // starts without one.
            GameController.Instance.SaveData.CurrentSaveData.cheatSemester = 0;
            // Overwriting a continuable save first asks for confirmation; warningNewYes then
            // starts the game.
            if (GameController.Instance.SaveData.IsSaveExist()
                && GameController.Instance.SaveData.CurrentSaveData.Name != string.Empty
                && GameController.Instance.SaveData.CurrentSaveData.Name != "Jomblo Hakiki"
                && GameController.Instance.SaveData.CurrentSaveData.GameOverState == (int)GAME_OVER.NO)
            {
                panelWarningNew.SetActive(true);
            }
            else
            {
                GameController.Instance.StateMainMenu_NewGame();
            }
        }

        public void NewGameCheat(int semester)
        {
            // Stored before the check so the value survives until warningNewYes, if the warning
            // panel is shown.
            GameController.Instance.SaveData.CurrentSaveData.cheatSemester = semester;
            if (GameController.Instance.SaveData.IsSaveExist()
                && GameController.Instance.SaveData.CurrentSaveData.Name != string.Empty
                && GameController.Instance.SaveData.CurrentSaveData.Name != "Jomblo Hakiki"
                && GameController.Instance.SaveData.CurrentSaveData.GameOverState == (int)GAME_OVER.NO)
            {
                panelWarningNew.SetActive(true);
            }
            else
            {
                GameController.Instance.StateMainMenu_NewGame();
            }
        }

        public void openPanelContinueGame()
        {
            // The panels swap while the screen is fully black, so the change is hidden.
            fadingBlack(() =>
            {
                panelMainMenu.SetActive(false);
                panelStatus.SetActive(true);
            });
        }

        public void closePanelContinueGame()
        {
            fadingBlack(() =>
            {
                panelMainMenu.SetActive(true);
                panelStatus.SetActive(false);
            });
        }

        public void warningNewYes()
        {
            panelNewGame.SetActive(false);
            panelWarningNew.SetActive(false);
            // Keeps whatever cheatSemester NewGame or NewGameCheat set.
            GameController.Instance.StateMainMenu_NewGame();
        }

        public void openLanguage()
        {
            panelLanguage.SetActive(true);
        }

        public void ContinueGame()
        {
            // Loading a save never carries over a cheat semester.
            GameController.Instance.SaveData.CurrentSaveData.cheatSemester = 0;
            GameController.Instance.StateMainMenu_LoadGame();
        }

        public void ChangeLanguage(string language)
        {
            panelLanguage.SetActive(false);
            // The language and languageDone flag are set before Save, so the next Start skips the
            // language panel.
            GameController.Instance.SaveData.CurrentSaveData.Language = language;
            GameController.Instance.SaveData.CurrentSaveData.languageDone = true;
            GameController.Instance.GetComponent<LocalizationManager>().ChangeLanguage();
            GameController.Instance.SaveData.Save( );
            // Starts the same music and scroll that Start skipped on first launch.
            StartCoroutine(loadFade());
        }

        public void closeChangeLanguage()
        {
            // Leaving the language panel returns to the new-game panel, not the main menu.
            panelNewGame.SetActive(true);
            panelLanguage.SetActive(false);
        }



        public void openPanelProfile()
        {
            fadingBlack(() => {
                panelProfile.SetActive(true);
            });
        }

        public void openPanelExtras()
        {
            fadingBlack(() => {
                panelExtras.SetActive(true);
            });
        }

        public void showAchievement()
        {
            gpsController.Instance.showAchievementUI();
        }

        public void openPanelSetting()
        {
            panelMainMenu.SetActive(false);
            panelSetting.SetActive(true);
        }

        public void closePanelSetting()
        {
            panelMainMenu.SetActive(true);
            panelSetting.SetActive(false);
        }

        public void openPanelCredits()
        {
            // Darkens over 0.75 s but clears over a faster 0.5 s.
            fadingBlack(() => {
                panelCredits.SetActive(true);
            }, null, 0.75f, 0.5f);
        }

        public void closePanelCredits()
        {
            fadingBlack(() => {
                panelCredits.SetActive(false);
                // Instead of showing panelMainMenu again, the main menu is reloaded through
                // GameController while the screen is black.
                GameController.Instance.StateGameplay_LoadMainMenu();
            });
        }

        public void openWeb(string web)
        {
            Application.OpenURL(web);
        }

        public void openPanelMoreGames()
        {
            panelMainMenu.SetActive(false);
            panelMoreGames.SetActive(true);
        }

        public void closePanelMoreGames()
        {
            panelMainMenu.SetActive(true);
            panelMoreGames.SetActive(false);
        }

        #region Scene-Base Transition
        /// <summary>
        /// Uses a DOTween alpha tween to 1, then chains to fadingWhite. With the defaults,
        /// callbackBlack runs at 0.75 s and callbackWhite at 1.5 s.
        /// </summary>
        public void fadingBlack(TweenCallback callbackBlack = null, TweenCallback callbackWhite = null, float durationFadeBlack = 0.75f, float durationFadeWhite = 0.75f)
        {
            faderImage.gameObject.SetActive(true);
            faderImage.DOFade(1, durationFadeBlack).OnComplete(() => {
                fadingWhite(callbackBlack, callbackWhite, durationFadeWhite);
            });
        }

        /// <summary>
        /// Runs callbackBlack at full opacity, then fades to alpha 0. If called directly, it fades
        /// from the image's current alpha.
        /// </summary>
        public void fadingWhite(TweenCallback callbackBlack = null, TweenCallback callbackWhite = null, float duration = 0.75f)
        {
            if (callbackBlack != null)
            {
                callbackBlack();
            }

            faderImage.DOFade(0, duration).OnComplete(() => {
                callBackWhite(callbackWhite);
            });
        }

        void callBackWhite(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
            // Deactivating the fader ends the sequence; fadingBlack reactivates it on the next
            // call.
            faderImage.gameObject.SetActive(false);
        }
        #endregion

        public void openPanelCloseGames()
        {
            // Target of the Escape key in Update; closePanelCloseGames restores the menu.
            panelMainMenu.SetActive(false);
            panelClose.SetActive(true);
        }

        public void closePanelCloseGames()
        {
            panelMainMenu.SetActive(true);
            panelClose.SetActive(false);
        }
    }
}
