/*
 * Drives the in-game menu layer: stat bars, the relationship heart, tooltips, sound toggles,
 * pause, game over, win, second chance and semester transitions. It reads and writes the shared
 * save data through the GameController singleton, and redraws a stat bar whenever that data raises
 * OnStatChanged. Scene changes run as coroutines on the root controller's scene builder: hide both
 * dialog panels, queue the next scene, wait until it has loaded, switch to it, then show the
 * panels again. Story scripts pick the CG condition and branch checks by method name, and those
 * names are resolved here by reflection. The second-chance flow offers one rewarded ad per
 * calendar day and otherwise falls back to a purchase; both paths reset the stats and continue to
 * the next semester.
 */
using DG.Tweening;
using Selbetia.Data;
using Selbetia.UI;
using Selbetia.UI.Status;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Purchasing;

public class InGameMenuController : MonoBehaviour
{
    private RootController controller;

    /// <summary>
    /// True while ShowCgDialog is still typing text out; NextCG clears it to skip straight to the
    /// full line.
    /// </summary>
    private bool cgDialogStillShow;
    public List<int> endSemesterAKA;

    public TextMeshProUGUI question;
    public Text answer1;
    public Text answer2;

    public Text cgDialog;
    public Text daysText;
    public Text semesterText;

    public GameObject dialogPanel;
    public GameObject cgDialogPanel;

    public Button CgButton;
    public Button textButton;

    public NameBanner NameBanner;

    [SerializeField]
    protected StatusBarController _barController;

    [SerializeField]
    protected GameOverController _gameOverController;

    [SerializeField]
    protected Animator _animator;

    [SerializeField]
    protected GameObject _panelStat;

    [SerializeField]
    protected GameObject _panelTutorial;

    [SerializeField]
    protected GameObject _panelAlertUjian;

    [SerializeField]
    protected GameObject _panelRate;

    [SerializeField]
    protected GameObject _panelIAP;

    [SerializeField]
    protected GameObject _panelAds;

	public Vector2 rectWithAnchored;
	public Vector2 rectWithDeltaSize;

	public Vector2 rectNoAnchored;
	public Vector2 rectNoDeltaSize;

    public ParticleSystem lenaParticle;
    public ParticleSystem heartParticle;

	public RectTransform imgToolTip;
	public Text txtToolTip;

    private Vector2[] rectPos;
	public GameObject imgBlockerToolTip;

	public Image heartIndicatorInterest;
	public Animator heartAnimator;

    private Vector3 posTempParticle;

	public Image checkSoundOnImg;
	public Image checkSoundOffImg;
	public  Sprite[] checkImg;

    [SerializeField]
    protected Animator _nextSemesterAnim;

    /// <summary>
    /// The stat-change subscription is made here and removed in OnDestroy, so the two must stay
    /// paired.
    /// </summary>
    private void Awake()
    {
        _animator = GetComponent<Animator>();
        controller = GameController.Instance.GetComponent<RootController>();
        GameController.Instance.SaveData.OnStatChanged += SetStatusBar;
    }

    private void Start()
    {
        
        // Five tooltip anchor positions, 120 units apart vertically, indexed by the stat index
        // that openToolTip receives (0–4).
        rectPos = new Vector2[5];
        rectPos[0] = new Vector2(0,-440);
        rectPos[1] = new Vector2(0,-560);
        rectPos[2] = new Vector2(0,-680);
        rectPos[3] = new Vector2(0,-800);
        rectPos[4] = new Vector2(0,-920);

        rectWithAnchored = new Vector2(0f , -175);
        rectWithDeltaSize = new Vector2(-100,240);

        rectNoAnchored = new Vector2(0f , -320);
        rectNoDeltaSize = new Vector2(-100,520);

        // Sprite checkImg[1] marks the selected option, so the on/off checkmarks start out
        // matching whether background music is already playing.
        if(SoundManager.IsBackgroundMusicPlaying()){
            checkSoundOnImg.sprite = checkImg[1];
            checkSoundOffImg.sprite = checkImg[0];
        }else{
            checkSoundOnImg.sprite = checkImg [0];
            checkSoundOffImg.sprite = checkImg [1];
        }

        
    }

    

    private void OnDestroy()
    {
        // SaveData belongs to the GameController singleton and can outlive this menu, so without
        // unsubscribing it would keep calling SetStatusBar on a destroyed component.
        GameController.Instance.SaveData.OnStatChanged -= SetStatusBar;
    }

    private void Update()
    {
		// A click takes priority: Escape is only checked on frames with no left-button press.
		if (Input.GetMouseButtonDown(0))
        {
            // Converts the click to world space and pins z to -0.2 so the heart particle plays at
            // the touched point.
            posTempParticle  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            posTempParticle.z = -0.2f;
            heartParticle.transform.position = posTempParticle;
            heartParticle.gameObject.SetActive(true);
            heartParticle.Play();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            // When the game-over panel is showing, Escape clears the save name and leaves for the
            // main menu; otherwise it opens the pause animation.
            if (_gameOverController.gameObject.activeSelf)
            {
                disableContinueToMainMenu();
            }
            else
            {
                _animator.Play("Base.UI_InGameMenu_Pause");
            }
        }
    }

	void OnEnable () {

        SetAllStatusBar();
		
	}

    public void SetStatusBar(EStatusType type)
    {
        // The enum value is used directly as the index into Stats, so the Stats array order must
        // match EStatusType.
        _barController.SetAStatusBar(new StatusBarEvent(type, GameController.Instance.SaveData.CurrentSaveData.Stats[(int) type]));
    }

    public void SetAllStatusBar()
    {
        // The heart indicator shows only once the highest flag value reaches the relationship
        // threshold, and its colour is then updated from that same value.
        var charValue = GameController.Instance.SaveData.getMaxFlagValue();
        heartIndicatorInterest.gameObject.SetActive(charValue >= Constants.IN_RELATIONSHIP_VALUE);
		getHeartColor (charValue);
        // Casting each index back to EStatusType redraws every bar in enum order.
        for (var i = 0; i < GameController.Instance.SaveData.CurrentSaveData.Stats.Length; i++)
        {
            _barController.SetAStatusBar(new StatusBarEvent((EStatusType)i, GameController.Instance.SaveData.CurrentSaveData.Stats[i]));
        }
    }

    private void BuildScene()
    {
        
    }

	public void getHeartColor(int choice){
		// Only the values 2, 3, 5, 7 and 9 change the heart; any other value leaves the animator
		// alone.
		if (choice == 2 || choice == 3 || choice == 5 ||choice == 7 ||choice == 9) {
			var heartValue = heartAnimator.GetInteger("heartValue");
			// The animation replays only when the value actually changes, so repeated calls with
			// the same value do not restart it.
			if(heartValue != choice){
				heartAnimator.SetInteger ("heartValue", choice);
				heartAnimator.Play ("heartStatus");
			}
		}
	}

    public void Answer(int num)
    {
        // The answer always goes to the gameplay state first; -1 stops here and skips the stat,
        // flag and heart updates below.
        GameController.Instance.StateGameplay_SetAnswer(num);

        if (num == -1)
            return;

        //cek stat
        if (GameController.Instance.SaveData.checkIsWarningStat())
        {
            vibrateDevice();
        }

        var lastFlag = GameController.Instance.SaveData.getLastFlagValue();
        var personInterest = GameController.Instance.SaveData.GetPersonInterest();
        // checkSelingkuh runs with the last flag value read before the maximum flag is recomputed
        // for the heart.
        GameController.Instance.SaveData.checkSelingkuh(lastFlag);

        var charValue = GameController.Instance.SaveData.getMaxFlagValue();
        heartIndicatorInterest.gameObject.SetActive(charValue >= Constants.IN_RELATIONSHIP_VALUE);
		getHeartColor (charValue);
        // Appends the flag value, person interest and love interest to a scene object named
        // "debugText2" each time an answer is processed.
        var txt = GameObject.Find("debugText2").GetComponent<Text>();
        txt.text += GameController.Instance.SaveData.getFlagValue();
        txt.text += "\n i: "+personInterest;
        txt.text += "\n l: "+ GameController.Instance.SaveData.GetLoveInterest();
    }

    private IEnumerator SwitchScriptScene(AnswerValue answerValue)
    {
        dialogPanel.SetActive(false);
        cgDialogPanel.SetActive(false);

        // The current scene is marked for unloading before the next script is loaded and built;
        // the panels stay hidden until IsCurrentSceneLoaded reports true.
        controller.sceneBuilder.MarkUnloadCurrentScene();
        controller.sceneBuilder.LoadScript(answerValue.NextEventID);
        controller.sceneBuilder.BuildScene();

        yield return new WaitUntil(() => controller.sceneBuilder.IsCurrentSceneLoaded());

        controller.sceneBuilder.SwitchToCurrentScene();

        BuildScene();

        dialogPanel.SetActive(true);
        cgDialogPanel.SetActive(true);
    }

    public void NextCG()
    {
        // The first call while text is still typing only ends the typing; a later call advances to
        // the next CG.
        if (cgDialogStillShow)
        {
            cgDialogStillShow = false;
        }
        else
        {
            StartCoroutine(NextCGInternal());
        }
    }

    private IEnumerator NextCGInternal()
    {
        dialogPanel.SetActive(false);
        cgDialogPanel.SetActive(false);

        controller.sceneBuilder.MarkUnloadCurrentScene();
        controller.sceneBuilder.NextCG();
        controller.sceneBuilder.BuildScene();

        yield return new WaitUntil(() => controller.sceneBuilder.IsCurrentSceneLoaded());

        controller.sceneBuilder.SwitchToCurrentScene();

        BuildScene();

        cgDialogPanel.SetActive(true);
        dialogPanel.SetActive(true);
    }

    private IEnumerator TriggerStoryCGInternal(AnswerValue answerValue)
    {
        dialogPanel.SetActive(false);
        cgDialogPanel.SetActive(false);

        controller.sceneBuilder.MarkUnloadCurrentScene();
        // The story CG is activated for the answer's event before NextCG, so the first CG built
        // comes from that story.
        controller.sceneBuilder.ActivateStoryCG(answerValue.NextEventID);
        controller.sceneBuilder.NextCG();
        controller.sceneBuilder.BuildScene();

        yield return new WaitUntil(() => controller.sceneBuilder.IsCurrentSceneLoaded());

        controller.sceneBuilder.SwitchToCurrentScene();

        BuildScene();

        cgDialogPanel.SetActive(true);
        dialogPanel.SetActive(true);
    }

    public void disableContinueToMainMenu()
    {
        // Clearing the saved name before saving marks this save as not continuable; MainMenu
        // leaves the name intact.
        GameController.Instance.SaveData.CurrentSaveData.Name = string.Empty;
        GameController.Instance.SaveData.Save();
        GameController.Instance.hideCharater();
        GameController.Instance.StateGameplay_LoadMainMenu();
    }

    public void MainMenu()
    {
        GameController.Instance.hideCharater();
        GameController.Instance.StateGameplay_LoadMainMenu();
    }

    public void Retry()
    {
        GameController.Instance.StateMainMenu_NewGame();
    }

	public void secondChance(){
		// Both this check and lanjutRewardedAds use today's short date string, so an ad is offered
		// once per calendar day and the purchase panel after that.
		if (System.DateTime.Now.Date.ToShortDateString () != GameController.Instance.SaveData.CurrentSaveData.lastOpenAds) {
			openPanelAds ();
		} else {
			_panelIAP.SetActive (true);
		}
	}

	private void openPanelAds(){
		_panelAds.SetActive (true);
	}

	public void closePanelAds(){
		_panelAds.SetActive (false);
	}
		
	public void lanjutRewardedAds(){
		
		closePanelAds ();
		_nextSemesterAnim.gameObject.SetActive (false);
		// The date is saved before the ad is shown, so the day's ad counts as used even if no
		// reward arrives.
		GameController.Instance.SaveData.CurrentSaveData.lastOpenAds = System.DateTime.Now.ToShortDateString ();
		GameController.Instance.SaveData.Save ();
		genericSingletonClass<adsController>.Instance.ShowRewardedVideoAds (gotAds);

	}
		
	/// <summary>
	/// Ad reward: closes the game-over state, sets Aka to 75 and the other four stats to 50, clears
	/// GameOverState and moves to the next semester.
	/// </summary>
	private void gotAds(){

		_nextSemesterAnim.gameObject.SetActive (false);

		_animator.Play("Base.UI_InGameMenu_GameOverClosed");

		GameController.Instance.SaveData.SetStat(EStatusType.Aka, 75);
		GameController.Instance.SaveData.SetStat(EStatusType.Kes, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Mod, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Mon, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Soc, 50);

		GameController.Instance.SaveData.CurrentSaveData.GameOverState = (int)GAME_OVER.NO;

		this.NextSemesterAnimFinished();


	}

	public void lanjutRewardedIAP(){
		genericSingletonClass<gameIAPController> .Instance.buyIAP (gotIAP);
	}

	/// <summary>
	/// Purchase reward: applies the same stat reset and semester advance as gotAds, then closes the
	/// purchase panel.
	/// </summary>
	public void gotIAP(){
		_animator.Play("Base.UI_InGameMenu_GameOverClosed");
		GameController.Instance.SaveData.SetStat(EStatusType.Aka, 75);
		GameController.Instance.SaveData.SetStat(EStatusType.Kes, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Mod, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Mon, 50);
		GameController.Instance.SaveData.SetStat(EStatusType.Soc, 50);
		GameController.Instance.SaveData.CurrentSaveData.GameOverState = (int)GAME_OVER.NO;
		this.NextSemesterAnimFinished();
		setPanelIAP (false);
	}

    public void GameOver()
    {
        // The stored int GameOverState is cast back to GAME_OVER to choose the result shown.
        _gameOverController.SetResult((GAME_OVER)GameController.Instance.SaveData.CurrentSaveData.GameOverState);
        _animator.Play("Base.UI_InGameMenu_GameOver");
    }

    public void GameWin()
    {
        var love = GameController.Instance.SaveData.GetLoveInterest();
        // A null love interest falls back to "Jomblo". The name is then recased to an initial
        // capital, e.g. "ABC" becomes "abc" and then "Abc", to match WinType members and animation
        // state names.
        love = (love == null ? "Jomblo" : love);
        love = love.ToLower();
        love = love[0].ToString().ToUpper() + love.Substring(1);
        Debug.Log(love);
        var winType = WinType.Jomblo;
        // If the name matches no WinType member, the parse throws and winType stays Jomblo, but
        // the animation name still uses the recased text.
        try
        {
            winType = (WinType)Enum.Parse(typeof(WinType), love);
        }
        catch 
        {
        }
        _gameOverController.SetResult(winType);
        GameController.Instance.SaveData.GameWin();
        _animator.Play("Base.UI_InGameMenu_win" + love);
    }

    public bool TriggerStoryCG(int num)
    {
        // Returns false when the current scene is not a story CG. With no CGRequirement it returns
        // true; otherwise it returns what the named public bool method of this class, called with
        // the answer index, returns.
        if (controller.sceneBuilder.IsStoryCG())
        {
            if (controller.sceneBuilder.sceneScript.CGRequirement != null && controller.sceneBuilder.sceneScript.CGRequirement != string.Empty)
            {
                // CGRequirement must name a public method here that takes one int and returns
                // bool, such as FirstAnswer or AllAnswer.
                MethodInfo methodInfo = GetType().GetMethod(controller.sceneBuilder.sceneScript.CGRequirement);
                return (bool)methodInfo.Invoke(this, new object[] { num });
            }
            return true;
        }
        return false;
    }

    public int BranchCheck()
    {
        // BranchCheck must name a public parameterless method here that returns int, such as the
        // Check methods below; with no name set the branch is 0.
        if (controller.sceneBuilder.sceneScript.BranchCheck != null && controller.sceneBuilder.sceneScript.BranchCheck != string.Empty)
        {
            MethodInfo methodInfo = GetType().GetMethod(controller.sceneBuilder.sceneScript.BranchCheck);
            return (int) methodInfo.Invoke(this, null);
        }
        return 0;
    }

    private IEnumerator ShowCgDialog()
    {
        // The settings come from the text's current rect size, so the measured heights match how
        // the label will actually wrap.
        var settings = cgDialog.GetGenerationSettings(cgDialog.rectTransform.rect.size);

        var displayString = cgDialog.text;
        var wordList = displayString.Split(' ');
        var displayCharArray = displayString.ToCharArray();

        // Reveals the text one character at a time and stops early when NextCG clears
        // cgDialogStillShow; the full text is restored afterwards either way.
        var maxIndex = displayString.Length;
        var curIndex = 0;
        var curWordIndex = 0;

        var currentDisplayString = string.Empty;
        cgDialogStillShow = true;
        while (curIndex < maxIndex && cgDialogStillShow)
        {
            var curChar = displayCharArray[curIndex].ToString();
            Debug.Log(curChar);
            // At each space it compares the height of the text shown so far with its height once
            // the next word is added. If the word would wrap, a newline is inserted so the word
            // starts on a new line instead of breaking mid-typing. Example: for "ab cd" at the
            // space, "ab" is measured against "ab cd".
            if (curChar == " ")
            {
                curWordIndex++;
                var curLine1HeightText = cgDialog.cachedTextGeneratorForLayout.GetPreferredHeight(currentDisplayString, settings);
                var curLine2HeightText = cgDialog.cachedTextGeneratorForLayout.GetPreferredHeight(currentDisplayString + " " + wordList[curWordIndex], settings);
                if (curLine2HeightText > curLine1HeightText)
                {
                    curChar = "\n";
                }
            }
            currentDisplayString += curChar;
            cgDialog.text = currentDisplayString;

            curIndex++;
            // The tiny wait means about one character per frame.
            yield return new WaitForSeconds(0.0001f);
        }
        cgDialog.text = displayString;
        cgDialogStillShow = false;
    }

    public bool OpeningCG(int num)
    {
        Debug.Log("OpeningCG");
        return false;
    }

    public bool AllAnswer(int num)
    {
        Debug.Log("All answer");
        return true;
    }

    /// <summary>
    /// Condition methods for TriggerStoryCG: FirstAnswer passes only for answer 0, SecondAnswer
    /// only for answer 1, AllAnswer for any answer and OpeningCG for none.
    /// </summary>
    public bool FirstAnswer(int num)
    {
        Debug.Log("First " + num);
        return num == 0;
    }

    public bool SecondAnswer(int num)
    {
        Debug.Log("Second " + num);
        return num == 1;
    }

    /// <summary>
    /// Branch methods for BranchCheck; each of the four currently returns 1.
    /// </summary>
    public int CheckRika()
    {
        return 1;
    }

    public int CheckMita()
    {
        return 1;
    }

    public int CheckAgnes()
    {
        return 1;
    }

    public int CheckLena()
    {
        return 1;
    }

    public void SetStatPanelActive(bool active)
    {
        _panelStat.SetActive(active);
    }

    public void SetStatPanelTutorial(bool active)
    {
        _panelTutorial.SetActive(active);
    }

    public void SetPanelAlertUjian(bool active)
    {
        _panelAlertUjian.SetActive(active);
    }

    public void SetPanelRate(bool active)
    {
        _panelRate.SetActive(active);
    }

    public void setPanelIAP(bool active){
        _panelIAP.SetActive(active);
	}

	public void share()
	{
        // Resets the menu animator to its default state before the screenshot is taken and shared.
        this.GetComponent<Animator>().Play("Base.UI_InGameMenu_Default");
		genericSingletonClass<shotandshareController>.Instance.ShareScreenshotWithText("Download Selbetia here: https://play.google.com/store/apps/details?id=com.dradatec.selbetia");
	}

	public void shareGameOver()
	{
		genericSingletonClass<shotandshareController>.Instance.ShareScreenshotWithText("Download Selbetia here: https://play.google.com/store/apps/details?id=com.dradatec.selbetia");
	}

    public void soundOn(){
        Debug.Log("sound On");
        checkSoundOnImg.sprite = checkImg [1];
        checkSoundOffImg.sprite = checkImg [0];
        // Each sound toggle swaps the two checkmark sprites and pauses or resumes background
        // music.
        SoundManager.ResumeBackgroundMusic();
    }

    public void soundOff(){
        Debug.Log("sound Off");
        checkSoundOnImg.sprite = checkImg [0];
        checkSoundOffImg.sprite = checkImg [1];
        SoundManager.PauseBackgroundMusic();
    }

	public void openWeb(string web){
		Application.OpenURL(web);
	}

	/// <summary>
	/// The index must be 0–4 because rectPos has five entries. Any language other than "English"
	/// gets the other text set.
	/// </summary>
	public void openToolTip(int index){
		imgBlockerToolTip.SetActive(true);
		var textTemp  = string.Empty;
		var lang   = GameController.Instance.SaveData.CurrentSaveData.Language;
		// The tooltip is moved to the row of the stat that was tapped before its text is filled
		// in.
		imgToolTip.anchoredPosition = rectPos[index];
		switch(index){
		case 0 : if(lang== "English"){textTemp = "<b>Mood</b>.\n\nThe more you are sensitive to the surroundings, the higher your feeling will be, and vice versa.";}
			else{textTemp = "<b>Perasaan</b>.\n\nSemakin kamu peka dengan sekitar, Status perasaanmu akan semakin tinggi, begitu pula sebaliknya.";}break;
		case 1 : if(lang== "English"){textTemp = "<b>Money</b>.\n\nAll things related to finance will affect this status.";}
			else{textTemp = "<b>Keuangan</b>.\n\nSegala hal yang berhubungan dengan keuangan akan mempengaruhi status ini.";}break;
		case 2 : if(lang== "English"){textTemp = "<b>Health</b>.\n\nYour activities in the game will affect your health status!";}
			else{textTemp = "<b>Kesehatan</b>.\n\nKegiatanmu dalam permainan akan mempengaruhi status kesehatanmu!";}break;
		case 3 : if(lang== "English"){textTemp = "<b>Academic</b>.\n\nAll things related to values and learning will affect this icon.";}
			else{textTemp = "<b>Akademis</b>\n\nSegala segala yang berhubungan dengan dengan nilai dan belajar akan mempengaruhi icon ini.";}break;
		case 4 : if(lang== "English"){textTemp = "<b>Social</b>.\n\nPlaying, learning and socializing with friends will affect your social status.";}
			else{textTemp = "<b>Sosial</b>\n\nBermain, belajar, dan bersosialisasi dengan teman akan mempengaruhi status sosialmu! ";}break;
		}

		txtToolTip.text = textTemp;
		imgToolTip.gameObject.SetActive (true);
	}

	public void closeToolTip(){
		imgBlockerToolTip.SetActive(false);
		imgToolTip.gameObject.SetActive (false);
	}

	public void vibrateDevice(){
		Handheld.Vibrate();
	}

    public void ShowNextSemester()
    {
        // Failing the semester stat check maps to LOW_AKA, which sets the animator's "pass" flag
        // to false; the first child, the main menu content, is hidden while the animation plays.
        var isPassedStats = GameController.Instance.SaveData.CheckNewSemesterStatsPass();
        var endGameState = isPassedStats ? GAME_OVER.NO : GAME_OVER.LOW_AKA;
        transform.GetChild(0).gameObject.SetActive (false);
        _nextSemesterAnim.gameObject.SetActive(true);
        if(endGameState == GAME_OVER.LOW_AKA)
        {
            _nextSemesterAnim.SetBool("pass", false);
        } else {
            _nextSemesterAnim.SetBool("pass", true);
        }
		_nextSemesterAnim.Play("ujianStart");
    }

    /// <summary>
    /// Runs the callback once after the given delay.
    /// </summary>
    private IEnumerator waitForSeconds(float time, Action callback) {
        
        yield return new WaitForSeconds(time);
	    callback();
        yield return null;
    }

    public void ShowEnding() {
        // Same stat check as ShowNextSemester, but a pass also counts the ending, saves it, checks
        // the "end" achievement and sets the animator's "ending" flag. No state is played
        // directly.
        var isPassedStats = GameController.Instance.SaveData.CheckNewSemesterStatsPass();
        var endGameState = isPassedStats ? GAME_OVER.NO : GAME_OVER.LOW_AKA;
        Debug.Log("ending: "+transform.GetChild(0).gameObject.name);
        transform.GetChild(0).gameObject.SetActive (false);
        _nextSemesterAnim.gameObject.SetActive(true);
        if(endGameState == GAME_OVER.LOW_AKA)
        {
            _nextSemesterAnim.SetBool("pass", false);
        } else {
            _nextSemesterAnim.SetBool("pass", true);
            GameController.Instance.SaveData.CurrentSaveData.countEndGame++;
            GameController.Instance.SaveData.Save();
            genericSingletonClass<gpsController>.Instance.checkAchievement("end");
            _nextSemesterAnim.SetBool("ending", true);
        }
    } 

	/// <summary>
	/// Reverses ShowNextSemester's visibility swap and then loads the next semester, so it must run
	/// only after that animation has ended.
	/// </summary>
	public void NextSemesterAnimFinished()
	{
        Debug.Log(transform.GetChild(0).gameObject.name);
        _nextSemesterAnim.gameObject.SetActive (false);
		transform.GetChild(0).gameObject.SetActive (true);
        
        InreaseSemester();
	}

	public void InreaseSemester() {
        GameController.Instance.LoadToNextSemester();
	}
}
