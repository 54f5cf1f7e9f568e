/*
 * Drives the whole game through one persistent MonoBehaviour: a top-level state machine (logo,
 * loading, main menu, register, gameplay) whose Update first applies any pending state switch and
 * then ticks the current state. Each UI screen is its own scene, loaded additively, and the first
 * root object of that scene is activated when its state is entered. Most state exits unload their
 * scene and store the unload operation in stateLoading_asyncOp, and the loading state waits on
 * that operation before it does anything. At startup the loading state also reads the background
 * and character lists from streaming assets into lookup dictionaries. Gameplay reads a semester
 * script as JSON and walks its rows as events, either fixed branches picked by answers or random
 * picks of one row per day; it applies stat changes through SaveDataHelper and saves as it goes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Text;
using System.Globalization;
using Selbetia.UI.Status;
using Assets.SimpleAndroidNotifications;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Holds the single live instance. Awake destroys any later copy, so other scripts reach the
	/// controller and its save data through this field.
	/// </summary>
	public static GameController Instance;

	/// <summary>
	/// Save component on the same GameObject, fetched in Awake. Every gameplay step reads and
	/// writes progress through it.
	/// </summary>
	protected SaveDataHelper _saveData;
    public RectTransform[] cg1;
	public SoundManager sm;

	public bool justOpen;

	public SaveDataHelper SaveData { get { return _saveData; } }

    /// <summary>
    /// justOpen is set before the duplicate check, so a copy that is about to be destroyed also
    /// sets it. The surviving instance keeps the screen from dimming and persists across scene
    /// loads, which matters because every UI scene is loaded and unloaded around it.
    /// </summary>
    private void Awake()
    {
		justOpen = true;
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        _saveData = GetComponent<SaveDataHelper>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start ()
    {
        // Only queues STATE_LOGO as the next state. The first Update performs the switch, so no
        // state code runs before then.
        StateManager_Init();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The switch runs before the tick. A state requested through StateManager_SetNextState
        // during one frame is therefore entered at the start of the next frame and ticked in that
        // same frame.
        StateManager_SwitchState();
        StateManager_Update();
    }

    #region GAME OVER STATE

    const string stateGameOver_sceneName = "UI_GameOver";
    GameObject stateGameOver_rootGameObject;
    Animator stateGameOver_animator;

    /// <summary>
    /// Activates the game over root object and plays the GameOver_Start clip on the base layer.
    /// </summary>
    void StateGameOver_Enter()
    {
        stateGameOver_rootGameObject.SetActive(true);
        stateGameOver_animator = stateMainMenu_rootGameObject.GetComponent<Animator>();
        stateGameOver_animator.Play("Base.GameOver_Start");
    }

    /// <summary>
    /// Like the other state exits, this stores its unload operation in stateLoading_asyncOp, so the
    /// loading state waits until the scene is gone.
    /// </summary>
    void StateGameOver_Exit()
    {
        stateGameOver_rootGameObject.SetActive(false);
        stateLoading_asyncOp = SceneManager.UnloadSceneAsync(stateGameOver_sceneName);
    }

    void StateGameOver_Update()
    {

    }

    #endregion GAME OVER STATE

    #region GAMEPLAY STATE
    [SerializeField]
    Sprite[] _genderImage;
    public Sprite[] GenderImage { get { return _genderImage; } }

    const string stateGameplay_sceneName = "UI_InGameMenu";
    GameObject stateGameplay_rootGameObject;
    InGameMenuController ui_controller;

    /// <summary>
    /// Parsed rows of the current semester script. Rows are removed from data as they are played or
    /// skipped, so the random path in Gameplay_GetNextEvent starts its scan from the first
    /// remaining row.
    /// </summary>
    SemesterReader gameplay_semesterData;
    /// <summary>
    /// Event currently shown. Each event selection replaces it, and clearCG and the answer flow
    /// write to its fields.
    /// </summary>
    public SemesterItem gameplay_activeEvent;

    /// <summary>
    /// Gameplay sub-state. StateGameplay_Update advances it, and endTutorial, LoadToNextSemester
    /// and StateGameplay_SetAnswer set it from outside the loop.
    /// </summary>
    int stateGameplay_state;
    const int STATE_GAMEPLAY_READY = 0;
    const int STATE_GAMEPLAY_LOAD_SEMESTER = 1;
    const int STATE_GAMEPLAY_WAIT_SEMESTER = 2;
    const int STATE_GAMEPLAY_PARSE_SEMESTER = 3;
    const int STATE_GAMEPLAY_WAITSYNC = 4;
    const int STATE_GAMEPLAY_LOAD_SCENE = 5;
    const int STATE_GAMEPLAY_WAIT_SCENE = 6;
    const int STATE_GAMEPLAY_PARSE_SCENE = 7;
	/// <summary>
	/// The tutorial values sit apart from the loading sequence. STATE_GAMEPLAY_TUTORIAL_WAIT is
	/// left only when endTutorial is called.
	/// </summary>
	const int STATE_GAMEPLAY_TUTORIAL = 21;
	const int STATE_GAMEPLAY_TUTORIAL_WAIT = 22;
	const int STATE_GAMEPLAY_TUTORIAL_END = 23;

	/// <summary>
	/// Set by preloadNextSemester. The next pass through PARSE_SCENE then builds the new semester's
	/// first scene without showing its question.
	/// </summary>
	bool justPreload = false;
	public List<MeshRenderer> _charaTemp = new List<MeshRenderer>();

	public MeshRenderer _back1Temp;

    /// <summary>
    /// Offsets into gameplay_loadingHandle for groups of downloads. The semester script uses slot
    /// 0.
    /// </summary>
    const int GAMEPLAY_LOADING_CHARA_HANDLE_START = 0;
    const int GAMEPLAY_LOADING_BG_HANDLE_START = 10;
    const int GAMEPLAY_LOADING_FACE_HANDLE_START = 20;

    /// <summary>
    /// Pending WWW reads. StateGameplay_LoadingDone treats null slots as finished, so cleared slots
    /// never block.
    /// </summary>
    WWW[] gameplay_loadingHandle = new WWW[LOADING_HANDLE_MAX];

    /// <summary>
    /// A positive cheatSemester overwrites the saved semester before the script path is built. The
    /// rate panel opens only when countOpen is exactly 2, rating is not done, and today's short
    /// date string in the current culture differs from lastOpenRate.
    /// </summary>
    void StateGameplay_Enter()
    {
		if ( this.SaveData.CurrentSaveData.cheatSemester > 0 ) {
			this.SaveData.CurrentSaveData.Semester = this.SaveData.CurrentSaveData.cheatSemester;
		}
        
        gpsController.Instance.checkAchievement("new/"+Instance.SaveData.CurrentSaveData.countEndGame);
        stateGameplay_rootGameObject.SetActive(true);
        ui_controller = stateGameplay_rootGameObject.GetComponent<InGameMenuController>();

        // Setting the sub-state here restarts the gameplay pipeline at loading the semester script
        // on every entry.
        stateGameplay_state = STATE_GAMEPLAY_LOAD_SEMESTER;
        StateGameplay_ClearLoadingHandle();
        if (this.SaveData.CurrentSaveData.countOpen == 2 )
        {
            if (this.SaveData.CurrentSaveData.rateDone == false)
            {
                if (System.DateTime.Now.Date.ToShortDateString() != this.SaveData.CurrentSaveData.lastOpenRate)
                {
                    ui_controller.SetPanelRate(true);
                }
            }
        }
    }

    void StateGameplay_Exit()
    {
        stateGameplay_rootGameObject.SetActive(false);
        stateLoading_asyncOp = SceneManager.UnloadSceneAsync(stateGameplay_sceneName);
    }

    /// <summary>
    /// Advances one gameplay step per frame: load the script, run the optional tutorial, wait,
    /// parse and pick the first event, build the scene, wait, then show the question. It then idles
    /// in READY until an answer sends it back to LOAD_SCENE.
    /// </summary>
    void StateGameplay_Update()
    {
        switch (stateGameplay_state)
        {
            case STATE_GAMEPLAY_LOAD_SEMESTER:
                gameplay_loadingHandle[GAMEPLAY_LOADING_CHARA_HANDLE_START] = StateGameplay_LoadSemesterScript();
                // A new game is recognised by semester 1 with CurrentEventID equal to the empty
                // string. The script download keeps running during the tutorial, and TUTORIAL_END
                // then rejoins the wait.
                if (this.SaveData.CurrentSaveData.Semester == 1 && this.SaveData.CurrentSaveData.CurrentEventID==string.Empty)
                {
                    stateGameplay_state = STATE_GAMEPLAY_TUTORIAL;
                }
                else
                {
                    stateGameplay_state = STATE_GAMEPLAY_WAIT_SEMESTER;
                }
                break;

			case STATE_GAMEPLAY_TUTORIAL:
                ui_controller.SetStatPanelTutorial(true);
				stateGameplay_state = STATE_GAMEPLAY_TUTORIAL_WAIT;
				break;

			case STATE_GAMEPLAY_TUTORIAL_WAIT:
				
				break;

			case STATE_GAMEPLAY_TUTORIAL_END:
				stateGameplay_state = STATE_GAMEPLAY_WAIT_SEMESTER;


				break;

            case STATE_GAMEPLAY_WAIT_SEMESTER:
                // Returning here leaves the state unchanged, so the check repeats next frame.
                if (!StateGameplay_LoadingDone())
                {
                    return;
                }
                stateGameplay_state = STATE_GAMEPLAY_PARSE_SEMESTER;
                break;

            case STATE_GAMEPLAY_PARSE_SEMESTER:
                // Handle 0 holds the semester script started in LOAD_SEMESTER. The handles are
                // cleared only after its text is parsed.
                StateGameplay_ParseSemesterScript(gameplay_loadingHandle[GAMEPLAY_LOADING_CHARA_HANDLE_START]);
                StateGameplay_ClearLoadingHandle();
                Gameplay_GetInitialEvent();
                stateGameplay_state = STATE_GAMEPLAY_LOAD_SCENE;
                break;

            case STATE_GAMEPLAY_WAITSYNC:
                break;

            case STATE_GAMEPLAY_LOAD_SCENE:
                // Frees assets that are no longer referenced before the new event's textures are
                // loaded with Resources.Load.
                Resources.UnloadUnusedAssets();
                   
                StateGameplay_LoadBGM();
                // Order matters here. StateGameplay_LoadFace writes the face onto _chara[1] after
                // the character textures are applied, and it reads the alpha of _chara[0], which
                // StateGameplay_LoadCharacter may just have set to 0.
                StateGameplay_LoadCharacter();
                StateGameplay_LoadFace();

                // The background swaps at once only when this event has no CG and lastCG is
                // non-null. lastCG starts as an empty string, so a plain first event is also
                // immediate. Every other case waits 0.1 s.
                if (gameplay_activeEvent.CG == null && lastCG != null)
                {
                    StateGameplay_LoadBackground();
                }
                else
                {
                    StartCoroutine(waitToDo(() =>
                    {
                        StateGameplay_LoadBackground();
                    }
                        , 0.1f));
                }
                // The 0.5 s delay lets the background settle before StateGameplay_ShowCharacter
                // fades in the layers whose alpha was left at 0.
                StartCoroutine(waitToDo(() =>
                {
                    StateGameplay_ShowCharacter();
                }
                    , 0.5f));
                    
                // The CG is applied at once and remembered in lastCG for the next event's
                // background timing check.
                StateGameplay_LoadCG(gameplay_activeEvent.CG);
                lastCG = gameplay_activeEvent.CG;
                stateGameplay_state = STATE_GAMEPLAY_WAIT_SCENE;

                break;

            case STATE_GAMEPLAY_WAIT_SCENE:
                // None of the LOAD_SCENE steps fill loading handles, and the handles were cleared
                // in PARSE_SEMESTER or PARSE_SCENE, so this normally passes on the first frame.
                if (!StateGameplay_LoadingDone())
                {
                    return;
                }
                stateGameplay_state = STATE_GAMEPLAY_PARSE_SCENE;
                break;

            case STATE_GAMEPLAY_PARSE_SCENE:
                    // Clearing first stops the previous event's typing coroutine before new text
                    // starts.
                    Gameplay_clearAnswer();
                    // After a preload the scene is built but the question stays hidden. The
                    // sub-state rests in READY until something calls StateGameplay_SetAnswer.
                    if (justPreload)
                    {
                        justPreload = false;
                        stateGameplay_state = STATE_GAMEPLAY_READY;
                    }
                    else
                    {
                        // An event with a CG shows its text at once.
                        if (gameplay_activeEvent.CG != string.Empty && gameplay_activeEvent.CG != null)
                        {
                            Gameplay_SetAnswer();
                        }
                        else
                        {
                            // Without a CG the text waits for the character fade. Example: a
                            // freshly faded character has alpha 0, so the delay is 0.75 s, which
                            // covers the 0.5 s ShowCharacter delay plus the fade at 8 alpha per
                            // second (about 0.125 s). A character already at alpha 1 shortens the
                            // delay to 0.25 s.
                            Color bodyColor = _chara[0].material.GetColor("_Color");
                            float speedText = 0.75f;

                            if (bodyColor.a == 1)
                            {
                                speedText = speedText - 0.5f;
                            }
                            StartCoroutine(waitToDo(() =>
                            {
                                Gameplay_SetAnswer();
                            }
                                , speedText));
                        }
                        StateGameplay_ClearLoadingHandle();
                        stateGameplay_state = STATE_GAMEPLAY_READY;
                    }
                    
                break;

            case STATE_GAMEPLAY_READY:
                break;

        }
    }

    /// <summary>
    /// Switches the CG animator to its Clear trigger and also records that name on the active
    /// event. Through StateGameplay_LoadCG this also hides the stat panel, sets lastCharacterName
    /// to cg and saves.
    /// </summary>
    public void clearCG()
    {
        gameplay_activeEvent.CG = "Clear";
            StateGameplay_LoadCG(gameplay_activeEvent.CG);
    }

	/// <summary>
	/// Runs clearCG after t seconds, on a coroutine owned by this component.
	/// </summary>
	public void waitToClearCG(float t)
	{
		StartCoroutine(waitAndRunFunction(t, ()=>
			{
				clearCG();
			}));	
	}

    /// <summary>
    /// Returns true once every non-null handle reports isDone. An all-null array counts as done.
    /// </summary>
    bool StateGameplay_LoadingDone()
    {        
        for (int loadIndex = 0; loadIndex < LOADING_HANDLE_MAX; ++loadIndex)
        {
            if (gameplay_loadingHandle[loadIndex] != null && !gameplay_loadingHandle[loadIndex].isDone)
            {
                return false;
            }
        }

        return true;
    }

    void Gameplay_Update()
    {
    }

	/// <summary>
	/// Entry point for the answer buttons and the text button. It does nothing unless the sub-state
	/// is READY and the active event is not yet answered. A tap while the question is still typing
	/// completes the text instead of advancing. For a no-choice event (both answers are the string
	/// "null"), the first tap hides the text button; if typing is still running,
	/// finishTextAnimating shows the button again, so a second tap advances with num forced to 0.
	/// </summary>
	public void StateGameplay_SetAnswer(int num)
	{
		if (stateGameplay_state == STATE_GAMEPLAY_READY)
		{
            if (!gameplay_activeEvent.Answered)
            {
                // Reports semester/event/choice, with the event ID normalised by decimal parsing
                // and G29 formatting. Example: semester 3, EventID 12.500000 and num 1 give
                // 3/12.5/2.
                gpsController.Instance.checkAchievement(this.SaveData.CurrentSaveData.Semester + "/" + decimal.Parse(gameplay_activeEvent.EventID, CultureInfo.InvariantCulture).ToString("G29", CultureInfo.InvariantCulture) + "/" + (num + 1));
                if (ui_controller.textButton.IsActive() && gameplay_activeEvent.Answer_1 == "null" && gameplay_activeEvent.Answer_2 == "null")
                {
                    num = 0;
                ui_controller.textButton.gameObject.SetActive(false);
                }

                if (!gameplay_activeEvent.stillAnimating && !ui_controller.textButton.IsActive())
                {
					gameplay_activeEvent.Answered = true;
					// Day 52 only adds an alert; the event still advances.
					if(this.SaveData.CurrentSaveData.Day == 52){
						ui_controller.SetPanelAlertUjian(true);
					}
                    // Answering at day 60 or later ends the semester instead of choosing another
                    // event. An event with a CG always takes branch 0.
                    if (this.SaveData.CurrentSaveData.Day < 60 )
                    {
                        Gameplay_GetNextEvent(gameplay_activeEvent.CG == null ? num : 0);
                        stateGameplay_state = STATE_GAMEPLAY_LOAD_SCENE;
                    }
                    else
                    {
                        NextSemester();
                    }
                }
				else
				{
					finishTextAnimating();
				}
            }
		}
	}

	/// <summary>
	/// Clears Answered so the guard in StateGameplay_SetAnswer lets the active event advance again
	/// on branch 0. It still needs the READY sub-state.
	/// </summary>
	public void lanjutAnswer(){
		gameplay_activeEvent.Answered = false;
		StateGameplay_SetAnswer(0);
	}

    /// <summary>
    /// Semesters up to 6 use normal scripts; 7 uses the ending script chosen in
    /// StateGameplay_LoadSemesterScript. Below 7 it checks and applies the semester change, shows
    /// the ending screen if the new semester is above 6 or the next-semester screen otherwise,
    /// saves, and preloads the new script after 1 s. When the ending semester itself runs out, the
    /// game is won instead.
    /// </summary>
    public void NextSemester()
    {
        if (this.SaveData.CurrentSaveData.Semester < 7)
                {
                    this.SaveData.CheckNewSemesterStatsPass();
					this.SaveData.NewSemester();

                    if (this.SaveData.CurrentSaveData.Semester > 6)
                    {
						StartCoroutine(waitAndRunFunction(1.0f, ()=>
							{
								preloadNextSemester();
							}));
                        ui_controller.ShowEnding();
                    }
                    else
                    {
						StartCoroutine(waitAndRunFunction(1.0f, ()=>
							{
								preloadNextSemester();
							}));
                    ui_controller.ShowNextSemester();
                    }
					Instance.SaveData.Save();
                }
        else
        {
					// Stops the particle effect that Gameplay_SetAnswer starts for one ending CG,
					// before the win screen is shown.
					ui_controller.lenaParticle.Stop();
					ui_controller.lenaParticle.gameObject.SetActive(false);
					ui_controller.GameWin();
        }
    }

	/// <summary>
	/// Clears every character layer so nothing from the old semester fades in, then restarts the
	/// gameplay pipeline at LOAD_SEMESTER with justPreload set.
	/// </summary>
	public void preloadNextSemester(){
		justPreload = true;
		Debug.Log("clear load to next semester");
		removeMeshRendererAll(_chara);
		removeMeshRendererAll(_charaTemp);
		Instance.LoadToNextSemester ();
	}

	/// <summary>
	/// Does the same as waitToDo with the arguments in the other order: the callback runs once
	/// after the delay.
	/// </summary>
	IEnumerator waitAndRunFunction(float timer, Action functionName){
		yield return new WaitForSeconds(timer);
		functionName();
		yield return null;
	}

    void StateGameplay_ClearLoadingHandle()
    {
        for (int loadingIndex = 0; loadingIndex < LOADING_HANDLE_MAX; ++loadingIndex)
        {
            gameplay_loadingHandle[loadingIndex] = null;
        }
    }

    /// <summary>
    /// Builds a streaming-assets path and starts a WWW read. Example: Language English, Gender
    /// COWOK and semester 2 give {streamingAssetsPath}/TXT/English/COWOK_SEMESTER_2.txt. Past
    /// semester 6, the file name comes from the upper-case love interest name, or from the gender
    /// when GetLoveInterest returns null.
    /// </summary>
    WWW StateGameplay_LoadSemesterScript()
    {
        Debug.Log(Instance.SaveData.CurrentSaveData.Language);
        StringBuilder strBuilder = new StringBuilder();
        if ( this.SaveData.CurrentSaveData.Semester <= 6 ) {
            strBuilder.AppendFormat("{0}/TXT/{1}/{2}_SEMESTER_{3}.txt", Application.streamingAssetsPath, this.SaveData.CurrentSaveData.Language, this.SaveData.CurrentSaveData.Gender, this.SaveData.CurrentSaveData.Semester);
        } else {
            string loveInterest = this.SaveData.GetLoveInterest();
            if ( loveInterest == null ) {
                strBuilder.AppendFormat("{0}/TXT/{1}/{2}_JOMBLO_ENDING.txt", Application.streamingAssetsPath, this.SaveData.CurrentSaveData.Language, this.SaveData.CurrentSaveData.Gender);
            } else {
                strBuilder.AppendFormat("{0}/TXT/{1}/{2}_ENDING.txt", Application.streamingAssetsPath, this.SaveData.CurrentSaveData.Language, loveInterest.ToUpper());
            }
        }
        return new WWW (strBuilder.ToString());
    }

    /// <summary>
    /// Replaces the whole semester data with the JSON in the downloaded text. Later code consumes
    /// rows from this object.
    /// </summary>
    void StateGameplay_ParseSemesterScript(WWW www)
    {
        gameplay_semesterData  = JsonUtility.FromJson<SemesterReader>(www.text);
    }

    #region Background, Character and Face
    /// <summary>
    /// Plays CGs by trigger name; the trigger name is the event's CG string.
    /// </summary>
    [SerializeField]
    Animator _cgAnimator;

	/// <summary>
	/// Character layers in asset order, base first and then overlays. Index 1 also receives the
	/// face texture.
	/// </summary>
	public List<MeshRenderer> _chara = new List<MeshRenderer>();
	public List<MeshRenderer> _back = new List<MeshRenderer>();
    /// <summary>
    /// Maps each lower-case ID to its five asset names (base and four overlays). The loading state
    /// fills it once.
    /// </summary>
    Dictionary<string, AssetList> dictionary_Background = new Dictionary<string, AssetList>();
    Dictionary<string, AssetList> dictionary_Character = new Dictionary<string, AssetList>();
	public bool firstTimeBufferImg = false;
    /// <summary>
    /// Textures preloaded for each character ID, in the same order as the names in
    /// dictionary_Character.
    /// </summary>
    Dictionary<string, Texture[]> dictionary_CharacterTexture = new Dictionary<string, Texture[]>();
    /// <summary>
    /// Last trigger set on _cgAnimator. It is reset before the next one is set so an unconsumed
    /// trigger cannot fire later.
    /// </summary>
    string cachedTrigger = Constants.CG_IDLE_TRIGGER_NAME;
    string lastCG = string.Empty;
    /// <summary>
    /// Key of the character whose textures are on _chara; a matching key skips reassignment.
    /// StateGameplay_LoadCG and StateMainMenu_LoadGame overwrite it, so returning to the same
    /// character after a CG or a load reapplies its textures.
    /// </summary>
    string lastCharacterName = string.Empty;
    /// <summary>
    /// False while tempToColorFlag runs. StateGameplay_ShowCharacter skips its whole pass during
    /// that time.
    /// </summary>
    bool flagTempToColor = true;

	/// <summary>
	/// Resolves the character name first: the person-interest placeholder maps to the saved
	/// interest, and the two best-friend names map to their avatars. The name is then looked up in
	/// lower case. A known character on any background other than Chat_-_Chatroom gets its cached
	/// textures, but only when its key differs from lastCharacterName; the textures are left at
	/// alpha 0 and inactive for StateGameplay_ShowCharacter to fade in. An unknown name, the
	/// chatroom or a null character clears every layer.
	/// </summary>
	void StateGameplay_LoadCharacter()
	{
		string characterName = gameplay_activeEvent.Character;
		if (characterName != null)
		{
			if (characterName == Constants.PERSON_INTEREST_PARSE_NAME)
			{
                string interestName = Instance.SaveData.GetPersonInterest();
                if(interestName == Constants.BEST_MALE_FRIEND_NAME)
                {
                    characterName = Constants.BEST_MALE_FRIEND_AVATAR;
                }
                else if(interestName == Constants.BEST_FEMALE_FRIEND_NAME)
                {
                    characterName = Constants.BEST_FEMALE_FRIEND_AVATAR;
                }
                else
                {
                    characterName = interestName;
                }
			}

			string characterNameLower = characterName.ToLower();
			if (dictionary_Character.ContainsKey(characterNameLower) && gameplay_activeEvent.Background != "Chat_-_Chatroom") {
				AssetList chara_data = dictionary_Character[characterNameLower];
				int tempLength = chara_data.asset.Length;

				if(characterNameLower != lastCharacterName){
				// Writes one layer per asset slot, so _chara must hold at least as many renderers
				// as the five slots built at load time.
				for (int i = 0; i < tempLength; ++i) {                   
                      
                          Texture texture = dictionary_CharacterTexture[characterNameLower][i];
				    _chara [i].material.mainTexture = texture;
					setToTransparent(_chara [i]);
				}
				}
			}
			else
			{
				removeMeshRendererAll(_chara);
				removeMeshRendererAll(_charaTemp);
                Debug.Log(characterName+" not found");
                // The renderers are cleared, so the next character's textures are applied again.
                characterNameLower = string.Empty;
			}
            lastCharacterName = characterNameLower;
		}
		else
		{
			removeMeshRendererAll(_chara);
			removeMeshRendererAll(_charaTemp);
			lastCharacterName = string.Empty;
		}
	}

	/// <summary>
	/// Fades in each layer that has a texture and alpha 0, at four times the base speed, and leaves
	/// visible layers alone. A new pass is skipped while an earlier fade is still running.
	/// </summary>
	void StateGameplay_ShowCharacter()
	{
        if(flagTempToColor == true)
        {
            for (int i = 0; i < _chara.Count(); ++i)
            {
                Color color = _chara[i].material.GetColor("_Color");

                if (_chara[i].material.mainTexture != null && color.a == 0)
                {
                        _chara[i].gameObject.SetActive(true);
                        StartCoroutine(tempToColorFlag(_chara[i],4));
                }
            }
        }
	}

	/// <summary>
	/// Only deactivates the layers; textures and alpha stay, unlike removeMeshRenderer.
	/// </summary>
	public void hideCharater(){
		for (int i = 0; i < _chara.Count(); ++i)
		{
			_chara[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < _charaTemp.Count(); ++i)
		{
			_charaTemp[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets alpha to 1, activates the layer and assigns the texture in one step. It is used for a
	/// face when the character is already visible.
	/// </summary>
	public void setToFullColor(MeshRenderer obj,Texture texture){
		Color color1 = obj.material.GetColor("_Color");
		color1.a = 1.0f;
		obj.material.SetColor("_Color", color1);
		obj.gameObject.SetActive(true);
		obj.material.mainTexture = texture;
	}

	/// <summary>
	/// Leaves the layer at alpha 0 and inactive but keeps its texture, which is the state
	/// StateGameplay_ShowCharacter looks for.
	/// </summary>
	public void setToTransparent(MeshRenderer obj){
		Color color1 = obj.material.GetColor("_Color");
		color1.a = 0.0f;
		obj.material.SetColor("_Color", color1);
		obj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Works like setToTransparent and also drops the texture, so StateGameplay_ShowCharacter
	/// ignores the layer.
	/// </summary>
	public void removeMeshRenderer(MeshRenderer obj){
		Color color1 = obj.material.GetColor("_Color");
		color1.a = 0.0f;
		obj.material.SetColor("_Color", color1);
		obj.gameObject.SetActive(false);
		obj.material.mainTexture = null;
	}

	public void setToTransparentAll(List<MeshRenderer> objTemp)
	{
		for (int i = 0; i < objTemp.Count(); i++)
		{
			setToTransparent (objTemp [i]);
		}
	}

	public void removeMeshRendererAll(List<MeshRenderer> objTemp)
	{
		for (int i = 0; i < objTemp.Count(); i++)
		{
			removeMeshRenderer (objTemp [i]);
		}
	}	

	/// <summary>
	/// Runs callback once after timer seconds. Callers use it for the staged 0.1, 0.5 and 0.25 or
	/// 0.75 second delays.
	/// </summary>
	IEnumerator waitToDo(Action callback,float timer)
	{
		yield return new WaitForSeconds (timer);
		callback ();
	}

	/// <summary>
	/// Fades from full alpha to 0 at 2 * multiply per second, then clears the texture and
	/// deactivates the object. The starting alpha is forced to 1 whatever it was; with multiply 4
	/// the fade takes about 0.125 s.
	/// </summary>
	IEnumerator tempToTransparent(MeshRenderer obj, int multiply = 1)
	{
		Color color = obj.material.GetColor("_Color");
		color.a = 1.0f;

		while (color.a > 0)
		{
			color.a -= 2 * multiply * Time.deltaTime;
			obj.material.SetColor("_Color", color);

			yield return null;
		}

		color.a = 0f;
		obj.material.SetColor("_Color", color);
		obj.material.mainTexture = null;
		obj.gameObject.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Fades in the other direction, from alpha 0 to 1; the texture and active state are left as
	/// they are.
	/// </summary>
	IEnumerator tempToColor(MeshRenderer obj, int multiply = 1)
	{
		Color color = obj.material.GetColor("_Color");
		color.a = 0.0f;

		while (color.a < 1)
		{
			color.a += 2 * multiply * Time.deltaTime;
			obj.material.SetColor("_Color", color);

			yield return null;
		}

		color.a = 1.0f;
		obj.material.SetColor("_Color", color);
		yield return null;
	}

    /// <summary>
    /// Performs the same fade-in as tempToColor but holds flagTempToColor false while running. When
    /// several run at once, the first to finish sets the flag back to true.
    /// </summary>
    IEnumerator tempToColorFlag(MeshRenderer obj, int multiply = 1)
    {
        flagTempToColor = false;
        Color color = obj.material.GetColor("_Color");
        color.a = 0.0f;

        while (color.a < 1)
        {
            color.a += 2 * multiply * Time.deltaTime;
            obj.material.SetColor("_Color", color);

            yield return null;
        }

        color.a = 1.0f;
        obj.material.SetColor("_Color", color);
        flagTempToColor = true;
        yield return null;
    }

	void StateGameplay_SetCharacter()
	{

	}

    /// <summary>
    /// For the person-interest placeholder, the character becomes the saved interest, and unless
    /// that is one of the two best friends the face is forced to
    /// PERSON_INTEREST_DEFAULT_EXPRESSION. The texture IMG/CHARA/{CHARACTER}_{FACE} goes on
    /// _chara[1]. If _chara[0] is still at alpha 0, the face is hidden at alpha 0 so it fades in
    /// with the body; if the body is already visible, the face is shown at full color. An empty
    /// face or the chatroom background leaves _chara[1] as it is.
    /// </summary>
    void StateGameplay_LoadFace()
    {
        string faceName = gameplay_activeEvent.Face;
        string chara = gameplay_activeEvent.Character;

        if (chara == Constants.PERSON_INTEREST_PARSE_NAME)
        {
            chara = Instance.SaveData.GetPersonInterest();
            if (chara != Constants.BEST_FEMALE_FRIEND_NAME && chara != Constants.BEST_MALE_FRIEND_NAME)
            {
                faceName = Constants.PERSON_INTEREST_DEFAULT_EXPRESSION;
            }
        }
            if (faceName != null && faceName != string.Empty && gameplay_activeEvent.Background != "Chat_-_Chatroom")
            {
			if (_chara [0].material.GetColor ("_Color").a == 0f) {
				_chara [1].sharedMaterial.mainTexture = Resources.Load<Texture> (string.Format ("IMG/CHARA/{0}_{1}", chara.ToUpper(), faceName.ToUpper ()));
				setToTransparent (_chara [1]);
			} else {
				setToFullColor (_chara [1], Resources.Load<Texture> (string.Format ("IMG/CHARA/{0}_{1}",chara.ToUpper(), faceName.ToUpper ())));
			}
            }
    }

    void StateGameplay_SetFace()
    {
        
    }

    void StateGameplay_LoadBGM()
    {
        // Events without BGM fall back to DEFAULT_BGM.
        if (string.IsNullOrEmpty(gameplay_activeEvent.BGM))
        {
            SoundManager.PlayBackgroundMusic(Constants.DEFAULT_BGM, true, true);
        }
        else
        {
            SoundManager.PlayBackgroundMusic(gameplay_activeEvent.BGM, true, true);
        }
    }

    /// <summary>
    /// Gallery progress is updated first in every case. A null CG returns the animator to the idle
    /// trigger and shows the stat panel. Any other name fires the trigger of that name, hides the
    /// stat panel and sets lastCharacterName to cg.
    /// </summary>
    public void StateGameplay_LoadCG(string cgName)
    {
        _cgAnimator.ResetTrigger(cachedTrigger);
        openGalleryCG(cgName);
        if (cgName == null)
        {
            _cgAnimator.SetTrigger(Constants.CG_IDLE_TRIGGER_NAME);
            cachedTrigger = Constants.CG_IDLE_TRIGGER_NAME;
            ui_controller.SetStatPanelActive(true);
        }
        else{
            lastCharacterName = "cg";
            _cgAnimator.SetTrigger(cgName);
            cachedTrigger = cgName;
            ui_controller.SetStatPanelActive(false);
        }
    }

    public Text debugText;
	void openGalleryCG(string cgName)
	{		
        // debugText is looked up by name on every call, so a GameObject named debugText with a
        // Text component must exist in the loaded scenes.
        debugText = GameObject.Find("debugText").GetComponent<Text>();
       
        // Each character's gallery state is a four-character string of 0s and 1s. Suffix _1 maps
        // to index 3, _2 to index 2, _3 to index 1 and _4 to index 0.
        string s = "0000";
        // Called with every CG name, including null and Clear.
        gpsController.Instance.checkAchievement(cgName);
            switch (cgName)
            {

            case "Mita_1":
				s = this.SaveData.CurrentSaveData.mitaEvent;
				if (s [3] == '0') {
					// The bit is added only when its position is 0, so no carry can occur.
					// Example: 0100 becomes 4 + 1 = 5, Convert writes 101, and PadLeft restores it
					// to 0101.
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0001", 2), 2).PadLeft (4, '0');
					Debug.Log ("mita " + s);
					this.SaveData.CurrentSaveData.mitaEvent = s;
				}
				break;
			case "Mita_2":
				s = this.SaveData.CurrentSaveData.mitaEvent;
				if (s [2] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0010", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.mitaEvent = s;
				}
				break;
			case "Mita_3":
				s = this.SaveData.CurrentSaveData.mitaEvent;
				if (s [1] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0100", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.mitaEvent = s;
				}
				break;
			case "Mita_4":
				s = this.SaveData.CurrentSaveData.mitaEvent;
				if (s [0] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("1000", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.mitaEvent = s;
				}
				break;

			case "Rika_1":
				s = this.SaveData.CurrentSaveData.rikaEvent;
				if (s [3] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0001", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.rikaEvent = s;

				}
				break;
			case "Rika_2":
				s = this.SaveData.CurrentSaveData.rikaEvent;
				if (s [2] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0010", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.rikaEvent = s;

				}
				break;
			case "Rika_3":
				s = this.SaveData.CurrentSaveData.rikaEvent;
				if (s [1] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0100", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.rikaEvent = s;

				}
				break;
			case "Rika_4":
				s = this.SaveData.CurrentSaveData.rikaEvent;
				if (s [0] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("1000", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.rikaEvent = s;

				}
				break;

			case "Lena_1":
				s = this.SaveData.CurrentSaveData.lenaEvent;
				if (s [3] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0001", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.lenaEvent = s;

				}
				break;
			case "Lena_2":
				s = this.SaveData.CurrentSaveData.lenaEvent;
				if (s [2] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0010", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.lenaEvent = s;

				}
				break;
			case "Lena_3":
				s = this.SaveData.CurrentSaveData.lenaEvent;
				if (s [1] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0100", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.lenaEvent = s;

				}
				break;
			case "Lena_4":
				s = this.SaveData.CurrentSaveData.lenaEvent;
				if (s [0] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("1000", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.lenaEvent = s;

				}
				break;

			case "Agnes_1":
				s = this.SaveData.CurrentSaveData.agnesEvent;
				if (s [3] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0001", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.agnesEvent = s;

				}
				break;
			case "Agnes_2":
				s = this.SaveData.CurrentSaveData.agnesEvent;
				if (s [2] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0010", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.agnesEvent = s;

				}
				break;
			case "Agnes_3":
				s = this.SaveData.CurrentSaveData.agnesEvent;
				if (s [1] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("0100", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.agnesEvent = s;

				}
				break;
			case "Agnes_4":
				s = this.SaveData.CurrentSaveData.agnesEvent;
				if (s [0] == '0') {
					s = Convert.ToString (Convert.ToInt32 (s, 2) + Convert.ToInt32 ("1000", 2), 2).PadLeft (4, '0');
					this.SaveData.CurrentSaveData.agnesEvent = s;

				}
				break;
			    
			}
        // The four strings are shown on screen, and the save is written on every CG change, even
        // when no bit changed.
        debugText.text = this.SaveData.CurrentSaveData.mitaEvent + "-\n" +
            this.SaveData.CurrentSaveData.lenaEvent + "-\n" +
            this.SaveData.CurrentSaveData.rikaEvent + "-\n" +
            this.SaveData.CurrentSaveData.agnesEvent + "-\n";
		this.SaveData.Save();
	}

    /// <summary>
    /// Logs the target height divided by the camera's full orthographic view height (twice
    /// orthographicSize). Only Opening sets a size; any other name logs 0 for h.
    /// </summary>
    void setSizeCG(string cgname)
    {
        float w = 0, h = 0;
        float h1 = Camera.main.orthographicSize*2;
		switch (cgname) {

		case "Opening":
			w = 10.8f;
			h = 19.2f;
			break;
        }

        Debug.Log(h+"/"+h1 +"="+ (h/h1));
    }

    /// <summary>
    /// For a known background, each of the five layers is hidden first and shown again only if its
    /// asset name is non-empty, so unused overlays stay hidden. Layer 0 cross-fades when it already
    /// has a texture with a different name: the old texture moves to _back1Temp, which fades out
    /// while layer 0 fades in, both at four times base speed. A layer 0 with the same name is just
    /// shown again. An unknown name changes nothing, and a null name hides all layers.
    /// </summary>
    void StateGameplay_LoadBackground()
    {
        string backgroundName = gameplay_activeEvent.Background;
        if (backgroundName != null)
        {
            string backgroundNameLower = backgroundName.ToLower();
            if (dictionary_Background.ContainsKey(backgroundNameLower))
            {
                AssetList back_data = dictionary_Background[backgroundNameLower];
                int tempLength = back_data.asset.Length;
                for (int i = 0; i < tempLength; ++i)
                {
					_back[i].gameObject.SetActive (false);
                    if (back_data.asset[i] != null && back_data.asset[i] != string.Empty)
                    {
					if (i == 0 && _back [i].material.mainTexture != null) {
						Texture texture1 = Resources.Load<Texture> (string.Format ("IMG/BG/{0}", back_data.asset [i].ToUpper ()));
						if (texture1.name != _back [i].material.mainTexture.name) {
							_back1Temp.gameObject.SetActive (true);
							_back1Temp.material.mainTexture = _back [i].material.mainTexture;
							_back [i].material.mainTexture = texture1;
							StartCoroutine (tempToTransparent (_back1Temp, 4));
							StartCoroutine (tempToColor (_back [i], 4));
						}
					} else {
						_back [i].material.mainTexture = Resources.Load<Texture> (string.Format ("IMG/BG/{0}", back_data.asset [i].ToUpper ()));
					}
                        _back[i].gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
			for (int i = 0; i < _back.Count (); ++i)
			{
				_back [i].gameObject.SetActive (false);
			}
        }
    }

    void StateGameplay_SetBackground()
    {

    }
    #endregion Background, Character and Face

    #region Event Handler
    /// <summary>
    /// Pads the fractional part to six digits so branch targets match the stored IDs. Example: 3.5
    /// becomes 3.500000. An ID without a dot is returned unchanged, and any dot-separated parts
    /// after the second are dropped.
    /// </summary>
    String Gameplay_GetEventID(String EventID)
    {
        if (EventID.Contains("."))
        {
            StringBuilder strBuilder = new StringBuilder();
            String[] parts = EventID.Split('.');
            strBuilder.Append(parts[1]);
            while (strBuilder.Length < 6)
            {
                strBuilder.Append('0');
            }
            strBuilder.Insert(0, '.');
            strBuilder.Insert(0, parts[0]);
            return strBuilder.ToString();
        }

        return EventID;
    }

	/// <summary>
	/// Pool of candidate events for the current random stretch. It is saved by ID through
	/// SetUnfinishedRandomEvent.
	/// </summary>
	List<SemesterItem> gameplay_randomEvent = new List<SemesterItem>();
	/// <summary>
	/// Full question text; finishTextAnimating uses it to jump to the end of the typing.
	/// </summary>
	string tempText;
	Coroutine coTextAnimating;

	/// <summary>
	/// Returns the integer day part of an event ID. Example: 12.500000 gives 12, and an unparsable
	/// part gives 0 through TryParse.
	/// </summary>
	int Gameplay_GetDay(string day)
	{
		String tempString = day;
		if (tempString.Contains("."))
		{
			String[] parts = tempString.Split('.');
			tempString = parts[0];
		}

		int result = 0;
		int.TryParse(tempString, out result);

		return result;
	}

    /// <summary>
    /// Chooses the event to show after a semester script is parsed, and removes from the data every
    /// row the player has already passed. A new semester starts at day 1 with the first row. On
    /// resume it finds the saved CurrentEventID, falling back to the first row if the ID is absent,
    /// and rebuilds the pool and the removal list from the saved ID lists. Both paths save and back
    /// up at the end.
    /// </summary>
    void Gameplay_GetInitialEvent()
    {
            gameplay_activeEvent = gameplay_semesterData.data[0];

            List<SemesterItem> selects = new List<SemesterItem>();
            gameplay_randomEvent.Clear();
            int mainEventLoopIndex = 0;
            if (string.IsNullOrEmpty(this.SaveData.CurrentSaveData.CurrentEventID))
            {
                this.SaveData.CurrentSaveData.Day = 1;
                if (gameplay_activeEvent.NextEventID != null && gameplay_activeEvent.NextEventID != string.Empty)
                {
                    selects.Add(gameplay_activeEvent);
                }
                else
                {
                    // Random start: walks the rows up to the first empty ID and keeps the first
                    // row of each run of equal day numbers. Example: IDs 1.100000, 1.200000,
                    // 2.100000 and then an empty ID give a pool of 1.100000 and 2.100000; one is
                    // drawn and taken out of the pool.
                    mainEventLoopIndex = 0;
                    SemesterItem eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                    int tempDay = -1;
                    int dataCount = gameplay_semesterData.data.Count;
                    while (eventItemTemp.EventID != null && eventItemTemp.EventID != string.Empty)
                    {
                        if (Gameplay_GetDay(eventItemTemp.EventID) != tempDay)
                        {
                            tempDay = Gameplay_GetDay(eventItemTemp.EventID);
                            gameplay_randomEvent.Add(eventItemTemp);
                            selects.Add(eventItemTemp);
                        }
                        mainEventLoopIndex++;
                        if (mainEventLoopIndex < dataCount)
                        {
                            eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                        }
                        else
                        {
                            break;
                        }
                    }
                    int randomEventTemp = UnityEngine.Random.Range(0, gameplay_randomEvent.Count);
                    gameplay_activeEvent = gameplay_randomEvent[randomEventTemp];
                    gameplay_randomEvent.Remove(gameplay_activeEvent);
                }

                // All pooled rows are recorded as finished and removed from the data now, even
                // unplayed ones. They stay reachable through gameplay_randomEvent, which is saved
                // too, so a resume rebuilds the pool.
                this.SaveData.UpdateCurrentEvent(gameplay_activeEvent.EventID);
                this.SaveData.AddFinishedEvent(selects);
                this.SaveData.SetUnfinishedRandomEvent(gameplay_randomEvent);
            }
            else
            {
                int currentEventIndex = 0;
                for (int i = 0; i < gameplay_semesterData.data.Count; ++i)
                {
                    if (gameplay_semesterData.data[i].EventID == this.SaveData.CurrentSaveData.CurrentEventID)
                    {
                        gameplay_activeEvent = gameplay_semesterData.data[i];
                        currentEventIndex = i;
                        break;
                    }
                }

                // Rows whose IDs are in UnfinishedRandomEventIds go back into the pool. Empty-ID
                // divider rows before the current event, and rows listed in ClearedEventIds, are
                // marked for removal.
                for (int i = 0; i < gameplay_semesterData.data.Count; ++i)
                {
                    for (int j = 0; j < this.SaveData.CurrentSaveData.UnfinishedRandomEventIds.Count; ++j)
                    {
                        if (gameplay_semesterData.data[i].EventID == this.SaveData.CurrentSaveData.UnfinishedRandomEventIds[j])
                        {
                            gameplay_randomEvent.Add(gameplay_semesterData.data[i]);
                            break;
                        }
                    }

                    if (string.IsNullOrEmpty(gameplay_semesterData.data[i].EventID))
                    {
                        if (i < currentEventIndex)
                        {
                            selects.Add(gameplay_semesterData.data[i]);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < this.SaveData.CurrentSaveData.ClearedEventIds.Count; ++j)
                        {
                            if (gameplay_semesterData.data[i].EventID == this.SaveData.CurrentSaveData.ClearedEventIds[j])
                            {
                                selects.Add(gameplay_semesterData.data[i]);
                                break;
                            }
                        }
                    }
                }
            }

            // Rows are removed by reference only after the scans, so the indexes used above stay
            // valid.
            int selectCount = selects.Count;
            for (int i = 0; i < selectCount; ++i)
            {
                gameplay_semesterData.data.Remove(selects[i]);
            }
            selects.Clear();
            gameplay_activeEvent = ReplaceEventDisplayName(gameplay_activeEvent);
        
        SaveData.Save();
        SaveData.CreateBackUp();
    }

    /// <summary>
    /// Applies the chosen answer and moves gameplay_activeEvent to the next row. answerIndex 0 uses
    /// the _1 stat deltas and any other value uses the _2 deltas; the same index selects the
    /// Interest and NextEventID branches after splitting on "|". Rows that are passed over are
    /// recorded as finished and removed from the data, and then the day counter, pool and current
    /// ID are saved.
    /// </summary>
    void Gameplay_GetNextEvent(int answerIndex)
    {
        

        List<SemesterItem> selects = new List<SemesterItem>();
        int mainEventLoopIndex = 0;

        if (answerIndex == 0)
        {
                this.SaveData.AddStat(EStatusType.Aka, gameplay_activeEvent.AKA_1);
                this.SaveData.AddStat(EStatusType.Kes, gameplay_activeEvent.KES_1);
                this.SaveData.AddStat(EStatusType.Mod, gameplay_activeEvent.MOD_1);
                this.SaveData.AddStat(EStatusType.Mon, gameplay_activeEvent.MON_1);
                this.SaveData.AddStat(EStatusType.Soc, gameplay_activeEvent.SOC_1);
            
        }
        else
        {
                this.SaveData.AddStat(EStatusType.Aka, gameplay_activeEvent.AKA_2);
                this.SaveData.AddStat(EStatusType.Kes, gameplay_activeEvent.KES_2);
                this.SaveData.AddStat(EStatusType.Mod, gameplay_activeEvent.MOD_2);
                this.SaveData.AddStat(EStatusType.Mon, gameplay_activeEvent.MON_2);
                this.SaveData.AddStat(EStatusType.Soc, gameplay_activeEvent.SOC_2);
        }

        // A game over set by the stat changes stops here after saving, and no next event is
        // chosen.
        if (_saveData.CurrentSaveData.GameOverState != (int)GAME_OVER.NO)
        {
            SaveData.Save();
            ui_controller.GameOver();
            return;
        }

        if (!string.IsNullOrEmpty(gameplay_activeEvent.Flag))
        {
            this.SaveData.CurrentSaveData.AddFlag(gameplay_activeEvent.Flag);
        }

        if (!string.IsNullOrEmpty(gameplay_activeEvent.Interest))
        {
            //Interest Set
            string[] interests = gameplay_activeEvent.Interest.Split('|');
            // Example: Interest A|B with answerIndex 1 adds Constants.IN_LOVE_FLAG followed by _B
            // as a flag.
            this.SaveData.CurrentSaveData.AddFlag(Constants.IN_LOVE_FLAG + "_" + interests[answerIndex]);
        }

        // Kept so the code below can decide whether the day counter advances.
        int previousEventDay = Gameplay_GetDay(gameplay_activeEvent.EventID);

        if (gameplay_activeEvent.NextEventID != null && gameplay_activeEvent.NextEventID != string.Empty)
        {
            string[] value = gameplay_activeEvent.NextEventID.Split('|');
            string nextEventId = Gameplay_GetEventID(value[answerIndex]);

            selects.AddRange(FindNextEvent(nextEventId));
        }
        else
        {
            // With no fixed branch, the next event is drawn from the pool, which is refilled first
            // if it is empty.
            int randomEventCount = gameplay_randomEvent.Count;

            if (randomEventCount == 0)
            {
                // An empty data list means the semester's rows are used up, so the semester ends
                // instead.
                int loopIndex = 0;
                if(gameplay_semesterData.data.Count == 0)
                {
                    NextSemester();
                    return;
                }
                // Discards the rows up to and including the next empty-ID divider, then refills
                // from the row after it. A linear row (one with NextEventID) becomes the only pool
                // entry; otherwise the first row of each day run up to the next divider is pooled.
                while (gameplay_semesterData.data[loopIndex].EventID != null && gameplay_semesterData.data[loopIndex].EventID != string.Empty)
                {
                    selects.Add(gameplay_semesterData.data[loopIndex]);
                    loopIndex++;
                }
                selects.Add(gameplay_semesterData.data[loopIndex]);
                mainEventLoopIndex = loopIndex + 1;
                SemesterItem eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                if (eventItemTemp.NextEventID != null && eventItemTemp.NextEventID != string.Empty)
                {
                    gameplay_randomEvent.Add(eventItemTemp);
                    selects.Add(eventItemTemp);
                }
                else
                {
                    int tempDay = -1;
                    int dataCount = gameplay_semesterData.data.Count;
                    while (eventItemTemp.EventID != null && eventItemTemp.EventID != string.Empty)
                    {

                        if (Gameplay_GetDay(eventItemTemp.EventID) != tempDay)
                        {
                            tempDay = Gameplay_GetDay(eventItemTemp.EventID);
                            gameplay_randomEvent.Add(eventItemTemp);
                            selects.Add(eventItemTemp);
                        }
                        mainEventLoopIndex++;
                        if (mainEventLoopIndex < dataCount)
                        {
                            eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            randomEventCount = gameplay_randomEvent.Count;
            int randomEventTemp = UnityEngine.Random.Range(0, randomEventCount);
            gameplay_activeEvent = gameplay_randomEvent[randomEventTemp];
            gameplay_randomEvent.Remove(gameplay_activeEvent);
            
        }

		// Multibranch: every row with the same EventID but a different Question is removed from
		// the data. The first candidate whose requirement passes becomes active, with the original
		// row checked last; if none pass, the original stays.
		if (gameplay_activeEvent.Requirement != null && gameplay_activeEvent.Multibranch)
        {
            List<SemesterItem> multibranchList = gameplay_semesterData.data.FindAll(x => (x.EventID == gameplay_activeEvent.EventID && x.Question != gameplay_activeEvent.Question));
            selects.AddRange(multibranchList);
            multibranchList.Add(gameplay_activeEvent);

			for(int i = 0; i < multibranchList.Count; i++)
			{
				if(SaveData.CheckRequirementValid(multibranchList[i].Requirement))
				{
					gameplay_activeEvent = multibranchList[i];
					break;
				}
			}
				

        }
			else if(gameplay_activeEvent.Requirement !=null && gameplay_activeEvent.Multibranch != true)
			{
		if(!SaveData.CheckRequirementValid(gameplay_activeEvent.Requirement))
		{		
			string nextId = Gameplay_GetEventID(gameplay_activeEvent.NextEventIfRequirementFail);
			selects.AddRange(FindNextEvent(nextId));
		}
			}

        this.SaveData.AddFinishedEvent(selects);

        int selectCount = selects.Count;
        for (int i = 0; i < selectCount; ++i)
        {
            gameplay_semesterData.data.Remove(selects[i]);
        }
        selects.Clear();

        // The saved day goes up by one whenever the day part changes, whatever the gap. Example:
        // going from 12.500000 to 15.100000 adds 1.
        if (Gameplay_GetDay(gameplay_activeEvent.EventID) != previousEventDay)
        {
            this.SaveData.CurrentSaveData.Day += 1;
        }

        gameplay_activeEvent = ReplaceEventDisplayName(gameplay_activeEvent);
        this.SaveData.SetUnfinishedRandomEvent(gameplay_randomEvent);
        this.SaveData.UpdateCurrentEvent(gameplay_activeEvent.EventID);

        SaveData.Save();
        SaveData.CreateBackUp();
    }

    /// <summary>
    /// Sets gameplay_activeEvent to the first row with eventId and returns the rows in front of it
    /// for removal. The target is returned too when it is linear or when the pool still has
    /// entries. Otherwise the pool is refilled from the target onward with the first row of each
    /// day run, the target included, and a random draw may replace the target.
    /// </summary>
    List<SemesterItem> FindNextEvent(String eventId)
    {
        int cellCount = gameplay_semesterData.data.Count;
        List<SemesterItem> selects = new List<SemesterItem>();
        int loopIndex = 0;
        for (int i = 0; i < cellCount; ++i)
        {
            if (gameplay_semesterData.data[i].EventID == eventId)
            {
                gameplay_activeEvent = gameplay_semesterData.data[i];
                loopIndex = i;
                break;

            }
            selects.Add(gameplay_semesterData.data[i]);
        }

        if (gameplay_activeEvent.NextEventID != null && gameplay_activeEvent.NextEventID != string.Empty)
        {
            selects.Add(gameplay_activeEvent);
        }
        else
        {
            int randomEventCount = gameplay_randomEvent.Count;
            if (randomEventCount > 0)
            {
                selects.Add(gameplay_activeEvent);
            }
            else
            {
                int mainEventLoopIndex = loopIndex;
                SemesterItem eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                int tempDay = -1;
                int dataCount = gameplay_semesterData.data.Count;
                while (eventItemTemp.EventID != null && eventItemTemp.EventID != string.Empty)
                {
                    if (Gameplay_GetDay(eventItemTemp.EventID) != tempDay)
                    {
                        tempDay = Gameplay_GetDay(eventItemTemp.EventID);
                        gameplay_randomEvent.Add(eventItemTemp);
                        selects.Add(eventItemTemp);
                    }
                    mainEventLoopIndex++;
                    if (mainEventLoopIndex < dataCount)
                    {
                        eventItemTemp = gameplay_semesterData.data[mainEventLoopIndex];
                    }
                    else
                    {
                        break;
                    }
                }

                randomEventCount = gameplay_randomEvent.Count;
                int randomEventTemp = UnityEngine.Random.Range(0, randomEventCount);
                gameplay_activeEvent = gameplay_randomEvent[randomEventTemp];
                gameplay_randomEvent.Remove(gameplay_activeEvent);
            }
        }

        return selects;
    }

    /// <summary>
    /// Displays the active event: it fills the player and school name placeholders, starts the
    /// question typing, and picks a layout based on the CG. Without a CG, the answer buttons show
    /// unless both answers are the string "null". With a CG, the question uses the other layout,
    /// the CG button shows and both answers are hidden.
    /// </summary>
    void Gameplay_SetAnswer()
    {
        ui_controller.textButton.gameObject.SetActive(true);
        tempText = gameplay_activeEvent.Question.Replace(Constants.REPLACED_NAME_WORD, this.SaveData.CurrentSaveData.Name).Replace(Constants.REPLACED_SCHOOL_NAME_WORD, this.SaveData.CurrentSaveData.SchoolName);
        // The achievement key for viewing an event uses choice 0, unlike the 1 or 2 sent when
        // answering.
        gpsController.Instance.checkAchievement(this.SaveData.CurrentSaveData.Semester+"/"+ decimal.Parse(gameplay_activeEvent.EventID, CultureInfo.InvariantCulture).ToString("G29", CultureInfo.InvariantCulture) + "/0");

			// The particle effect starts once, for one CG and event ID pair, and stays on until
			// NextSemester reaches its win branch.
			if (gameplay_activeEvent.CG == "Lena_4_End" && gameplay_activeEvent.EventID == "1.400000" && !ui_controller.lenaParticle.gameObject.activeSelf) {
				ui_controller.lenaParticle.gameObject.SetActive (true);
				ui_controller.lenaParticle.Play ();
			}
				
			coTextAnimating = StartCoroutine (showTextAnimating (tempText));

        ui_controller.NameBanner.SetBanner(gameplay_activeEvent.DisplayName);
        if (gameplay_activeEvent.CG == null)
        {
            ui_controller.question.rectTransform.anchoredPosition = ui_controller.rectWithAnchored;
            ui_controller.question.rectTransform.sizeDelta = ui_controller.rectWithDeltaSize;
            ui_controller.CgButton.gameObject.SetActive(false);
            if (gameplay_activeEvent.Answer_1 == "null" && gameplay_activeEvent.Answer_2 == "null")
            {
                ui_controller.answer1.transform.parent.gameObject.SetActive(false);
                ui_controller.answer2.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                ui_controller.answer1.transform.parent.gameObject.SetActive(true);
                ui_controller.answer2.transform.parent.gameObject.SetActive(true);

                ui_controller.answer1.text = gameplay_activeEvent.Answer_1.Replace(Constants.REPLACED_NAME_WORD, this.SaveData.CurrentSaveData.Name).Replace(Constants.REPLACED_SCHOOL_NAME_WORD, this.SaveData.CurrentSaveData.SchoolName);
                ui_controller.answer2.text = gameplay_activeEvent.Answer_2.Replace(Constants.REPLACED_NAME_WORD, this.SaveData.CurrentSaveData.Name).Replace(Constants.REPLACED_SCHOOL_NAME_WORD, this.SaveData.CurrentSaveData.SchoolName);
            }

        }
        else
        {
            ui_controller.question.rectTransform.anchoredPosition = ui_controller.rectNoAnchored;
            ui_controller.question.rectTransform.sizeDelta = ui_controller.rectNoDeltaSize;
            ui_controller.CgButton.gameObject.SetActive(true);
            ui_controller.answer1.transform.parent.gameObject.SetActive(false);
            ui_controller.answer2.transform.parent.gameObject.SetActive(false);
        }
		// Any language other than English gets the Hari label.
		if (Instance.SaveData.CurrentSaveData.Language == "English") {
			ui_controller.daysText.text = "Day " + this.SaveData.CurrentSaveData.Day.ToString ();
		} else {
			ui_controller.daysText.text = "Hari " + this.SaveData.CurrentSaveData.Day.ToString ();
		}
        ui_controller.semesterText.text = "Semester " + this.SaveData.CurrentSaveData.Semester;
        string liked = Instance.SaveData.GetLoveInterest();
		// Absolute day across semesters of 60 days. Example: semester 3, day 7 gives 127.
		string day = (((this.SaveData.CurrentSaveData.Semester - 1) * 60) + this.SaveData.CurrentSaveData.Day).ToString();

		// debugText4 is found by name each time, so it must exist in the loaded scenes.
		Text debugText4 = GameObject.Find("debugText4").GetComponent<Text>();
		   debugText4.text = day;
        gpsController.Instance.checkAchievement("day/"+day+"/"+(liked == null ? "null" : liked));
    }

	/// <summary>
	/// Resets the question area before a new event is shown. Stopping the typing coroutine first
	/// keeps it from writing over the cleared text.
	/// </summary>
	void Gameplay_clearAnswer()
	{
		if (coTextAnimating != null)
		{
			StopCoroutine(coTextAnimating);
		}
		ui_controller.question.text = string.Empty;
		ui_controller.NameBanner.SetBanner(string.Empty);
		ui_controller.answer1.transform.parent.gameObject.SetActive(false);
		ui_controller.answer2.transform.parent.gameObject.SetActive(false);
		ui_controller.textButton.gameObject.SetActive(false);
		ui_controller.CgButton.gameObject.SetActive(false);
	}

    /// <summary>
    /// Adds one character to the shown text at each step. A wait shorter than a frame resumes on
    /// the next frame, so in practice it shows one character per frame, about 2 s for 120
    /// characters at 60 fps. stillAnimating stays true throughout, and StateGameplay_SetAnswer
    /// reads it to choose between skipping and advancing.
    /// </summary>
    IEnumerator showTextAnimating(string textParam)
    {
			ui_controller.question.text = textParam;
        
		int curIndex = 0;
		string currentDisplayString = string.Empty;
		gameplay_activeEvent.stillAnimating = true;

        while (curIndex < textParam.Length)
        {
            string curChar = textParam[curIndex].ToString();
            currentDisplayString += curChar;

            ui_controller.question.text = currentDisplayString;

			curIndex++;

					yield return new WaitForSeconds(0.0001f);
        }
		gameplay_activeEvent.stillAnimating = false;

        // The text button appears only for events with no choices, as the way to continue.
        if (gameplay_activeEvent.Answer_1 == "null" && gameplay_activeEvent.Answer_2 == "null")
        {
            ui_controller.textButton.gameObject.SetActive(true);
        }else{
			ui_controller.textButton.gameObject.SetActive(false);
        }
        yield return null;
    }

	/// <summary>
	/// Jumps straight to the full text and to the same text-button state that showTextAnimating
	/// sets when it ends.
	/// </summary>
	void finishTextAnimating(){
		StopCoroutine (coTextAnimating);
		ui_controller.question.text = tempText;
		gameplay_activeEvent.stillAnimating = false;
		if (gameplay_activeEvent.Answer_1 == "null" && gameplay_activeEvent.Answer_2 == "null")
		{
			ui_controller.textButton.gameObject.SetActive(true);
		}else{
			ui_controller.textButton.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Queues the loading state with LOAD_MAIN_MENU. StateGameplay_Exit unloads the gameplay scene
    /// during the switch.
    /// </summary>
    public void StateGameplay_LoadMainMenu()
    {
        StateLoading_SetState(LOADING_STATE_LOAD_MAIN_MENU);
        StateManager_SetNextState(STATE_LOADING);
    }

    /// <summary>
    /// Restarts the gameplay pipeline at LOAD_SEMESTER on the next gameplay tick.
    /// </summary>
    public void LoadToNextSemester()
    {
        stateGameplay_state = STATE_GAMEPLAY_LOAD_SEMESTER;
    }

    /// <summary>
    /// Events with the person-interest placeholder show the saved interest name in the banner.
    /// </summary>
    SemesterItem ReplaceEventDisplayName(SemesterItem item)
    {
        if (item.Character == Constants.PERSON_INTEREST_PARSE_NAME)
        {
            item.DisplayName = this.SaveData.GetPersonInterest();
        }
        return item;
    }

		/// <summary>
		/// Moves the sub-state out of TUTORIAL_WAIT when called.
		/// </summary>
		public void endTutorial()
	{
		stateGameplay_state = STATE_GAMEPLAY_TUTORIAL_END;
	}
        #endregion Event Handler
    #endregion GAMEPLAY STATE

    #region LOADING STATE
    /// <summary>
    /// The loading sub-states are negative, so LOADING_STATE_END is 0, the field's default value.
    /// </summary>
    const int LOADING_STATE_CACHE_INIT = -1;
    const int LOADING_STATE_CACHE_WAIT = -2;
    const int LOADING_STATE_CACHE_PARSE = -3;
    const int LOADING_STATE_LOAD_MAIN_MENU = -4;
    const int LOADING_STATE_WAIT_MAIN_MENU = -5;
    const int LOADING_STATE_LOAD_GAMEPLAY = -6;
    const int LOADING_STATE_WAIT_GAMEPLAY = -7;
    const int LOADING_STATE_LOAD_PENDAFTARAN = -8;
    const int LOADING_STATE_WAIT_PENDAFTARAN = -9;

    const int LOADING_STATE_END = 0;
    int stateLoading_currentState;

    /// <summary>
    /// Size of both WWW handle arrays.
    /// </summary>
    const int LOADING_HANDLE_MAX = 30;

    const string BG_LIST = "BG_LIST";
    const string CHARA_LIST = "CHARA_LIST";
    
    const string stateLoading_sceneName = "UI_Loading";
    GameObject stateLoading_rootGameObject;
    LoadingController stateLoading_controller;
    Animator stateLoading_animator;
    AsyncOperation stateLoading_asyncOp;
    WWW[] loading_Handle = new WWW[LOADING_HANDLE_MAX];

    /// <summary>
    /// Shows the loading root and one random loading animation. The loading scene is never
    /// unloaded; StateLoading_Exit only hides it with the Hide clip.
    /// </summary>
    void StateLoading_Enter()
    {
        stateLoading_rootGameObject.SetActive(true);
        stateLoading_controller = stateLoading_rootGameObject.GetComponent<LoadingController>();
        stateLoading_animator = stateLoading_rootGameObject.GetComponent<Animator>();
        StateLoading_SetLoadingAnim();
        stateLoading_animator.Play("Base.UI_Loading_Show");
    }

    /// <summary>
    /// Resets the sub-state and drops the handles so a later visit starts clean.
    /// </summary>
    void StateLoading_Exit()
    {
        stateLoading_currentState = LOADING_STATE_END;
        for (int loadingIndex = 0; loadingIndex < LOADING_HANDLE_MAX; ++loadingIndex)
        {
            loading_Handle[loadingIndex] = null;
        }
        stateLoading_animator.Play("Base.UI_Loading_Hide");
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so exactly one entry is active whenever the
    /// list is not empty.
    /// </summary>
    void StateLoading_SetLoadingAnim()
    {
        int count = stateLoading_controller.loading_animation.Count();
        int rand = UnityEngine.Random.Range(0, count);
        for (int i = 0; i < count; ++i)
        {
            if (i == rand)
            {
                stateLoading_controller.loading_animation[i].SetActive(true);
            }
            else
            {
                stateLoading_controller.loading_animation[i].SetActive(false);
            }
        }
    }

    void StateLoading_SetState(int loadingState)
    {
        stateLoading_currentState = loadingState;
    }

    /// <summary>
    /// Nothing runs until stateLoading_asyncOp is done: either the unload started by the previous
    /// state's exit or a scene load started here. The cache states run only after the logo. Main
    /// menu, register and gameplay are each loaded additively, their first root object is stored,
    /// and the matching state is queued.
    /// </summary>
    void StateLoading_Update()
    {
        if (!stateLoading_asyncOp.isDone)
        {
            return;
        }

        switch (stateLoading_currentState)
        {
            case LOADING_STATE_CACHE_INIT:
                loading_Handle[0] = StateLoading_LoadBackgroundList();
                loading_Handle[1] = StateLoading_LoadCharacterList();
                stateLoading_currentState = LOADING_STATE_CACHE_WAIT;
                break;

            case LOADING_STATE_CACHE_WAIT:
                for (int loadingIndex = 0; loadingIndex < LOADING_HANDLE_MAX; ++loadingIndex)
                {
                    if (loading_Handle[loadingIndex] != null && !loading_Handle[loadingIndex].isDone)
                    {
                        return;
                    }
                }

                if (stateLoading_asyncOp.isDone)
                {
                    stateLoading_currentState = LOADING_STATE_CACHE_PARSE;
                }
                break;

            // Handle 0 holds the background list and handle 1 the character list, as started in
            // CACHE_INIT.
            case LOADING_STATE_CACHE_PARSE:
                StateLoading_ParseBackgroundList(loading_Handle[0]);
                StateLoading_ParseCharacterList(loading_Handle[1]);
                stateLoading_currentState = LOADING_STATE_LOAD_MAIN_MENU;
                break;

            case LOADING_STATE_LOAD_MAIN_MENU:
                stateLoading_asyncOp = SceneManager.LoadSceneAsync(stateMainMenu_sceneName, LoadSceneMode.Additive);
                stateLoading_currentState = LOADING_STATE_WAIT_MAIN_MENU;
                break;

            case LOADING_STATE_WAIT_MAIN_MENU:
                if (stateLoading_asyncOp.isDone)
                {
                    // The scene's first root object is taken as the state's root.
                    stateMainMenu_rootGameObject = SceneManager.GetSceneByName(stateMainMenu_sceneName).GetRootGameObjects()[0];
                    StateManager_SetNextState(STATE_MAINMENU);
                    stateLoading_currentState = LOADING_STATE_END;
                }
                break;

            case LOADING_STATE_LOAD_PENDAFTARAN:
                stateLoading_asyncOp = SceneManager.LoadSceneAsync(stateRegister_sceneName, LoadSceneMode.Additive);
                stateLoading_currentState = LOADING_STATE_WAIT_PENDAFTARAN;
                break;
            case LOADING_STATE_WAIT_PENDAFTARAN:
                if (stateLoading_asyncOp.isDone)
                {
                    stateRegister_rootGameObject = SceneManager.GetSceneByName(stateRegister_sceneName).GetRootGameObjects()[0];
                    StateManager_SetNextState(STATE_REGISTER);
                    stateLoading_currentState = LOADING_STATE_END;
                }
                break;

            case LOADING_STATE_LOAD_GAMEPLAY:
                stateLoading_asyncOp = SceneManager.LoadSceneAsync(stateGameplay_sceneName, LoadSceneMode.Additive);
                stateLoading_currentState = LOADING_STATE_WAIT_GAMEPLAY;
                break;

            case LOADING_STATE_WAIT_GAMEPLAY:
                if (stateLoading_asyncOp.isDone)
                {
                    stateGameplay_rootGameObject = SceneManager.GetSceneByName(stateGameplay_sceneName).GetRootGameObjects()[0];
                    StateManager_SetNextState(STATE_GAMEPLAY);
                    stateLoading_currentState = LOADING_STATE_END;
                }
                break;

            case LOADING_STATE_END:
                break;
        }
    }

    WWW StateLoading_LoadBackgroundList()
    {
        string path = string.Format("{0}/TXT/{1}.txt", Application.streamingAssetsPath, BG_LIST);
        return new WWW(path);
    }

    /// <summary>
    /// Maps each lower-case ID to its base name and four overlay names. Dictionary.Add throws on a
    /// repeated ID.
    /// </summary>
    void StateLoading_ParseBackgroundList(WWW www)
    {
        VisualAssetReader bg = JsonUtility.FromJson<VisualAssetReader>(www.text);
        int bg_count = bg.data.Count;
        for (int i = 0; i < bg_count; ++i)
        {
            AssetList bg_data = new AssetList
            {
                asset = new string[]
                {
                    bg.data[i].Base, 
                    bg.data[i].Overlay_1, 
                    bg.data[i].Overlay_2, 
                    bg.data[i].Overlay_3, 
                    bg.data[i].Overlay_4 
                }
            };

            dictionary_Background.Add(bg.data[i].ID.ToLower(), bg_data);
        }
    }

    WWW StateLoading_LoadCharacterList()
    {
        string path = string.Format("{0}/TXT/{1}.txt", Application.streamingAssetsPath, CHARA_LIST);
        return new WWW(path);
    }

    /// <summary>
    /// Besides the names, this loads the five textures for each character up front from IMG/CHARA,
    /// in upper case. Resources.Load returns null for a missing texture, and
    /// StateGameplay_ShowCharacter skips such layers.
    /// </summary>
    void StateLoading_ParseCharacterList(WWW www)
    {
        VisualAssetReader chara = JsonUtility.FromJson<VisualAssetReader>(www.text);
        int chara_count = chara.data.Count;
        for (int i = 0; i < chara_count; ++i)
        {
            AssetList chara_data = new AssetList
            {
                asset = new string[]
                {
                    chara.data[i].Base, 
                    chara.data[i].Overlay_1, 
                    chara.data[i].Overlay_2, 
                    chara.data[i].Overlay_3, 
                    chara.data[i].Overlay_4 
                }
            };
            Texture[] cache_texture = new Texture[5]
            {
                Resources.Load<Texture>(string.Format("IMG/CHARA/{0}", chara_data.asset[0].ToUpper()))
                , Resources.Load<Texture>(string.Format("IMG/CHARA/{0}", chara_data.asset[1].ToUpper()))
                , Resources.Load<Texture>(string.Format("IMG/CHARA/{0}", chara_data.asset[2].ToUpper()))
                , Resources.Load<Texture>(string.Format("IMG/CHARA/{0}", chara_data.asset[3].ToUpper()))
                , Resources.Load<Texture>(string.Format("IMG/CHARA/{0}", chara_data.asset[4].ToUpper()))
            };
            dictionary_CharacterTexture.Add(chara.data[i].ID.ToLower(), cache_texture);

            dictionary_Character.Add(chara.data[i].ID.ToLower(), chara_data);
        }
    }
    #endregion LOADING STATE

    #region LOGO STATE
    const int STATE_LOGO_STATE_UNDEFINED = -1;
    const int STATE_LOGO_STATE_INIT = 0;
    const int STATE_LOGO_STATE_LOAD = 1;
    const int STATE_LOGO_STATE_WAIT = 2;
    const int STATE_LOGO_STATE_EXIT = 3;
    const int STATE_LOGO_STATE_SWITCH = 4;
    const int STATE_LOGO_STATE_SWITCH_WAIT = 5;

    /// <summary>
    /// Starts at 0, which is STATE_LOGO_STATE_INIT, so the logo scene loads on the first tick.
    /// </summary>
    int stateLogo_state;
    const string stateLogo_sceneName = "UI_Logo";
    AsyncOperation stateLogo_asyncOp;
    GameObject stateLogo_rootGameObject;
    void StateLogo_Enter()
    {

    }

    void StateLogo_Exit()
    {
        stateLogo_rootGameObject.SetActive(false);
        stateLoading_asyncOp = SceneManager.UnloadSceneAsync(stateLogo_sceneName);
    }

    /// <summary>
    /// Loads and shows the logo scene, then idles in WAIT until StateLogo_SwitchScene is called. It
    /// then loads the loading scene and hands over to the loading state with the cache-building
    /// sub-state.
    /// </summary>
    void StateLogo_Update()
    {
        switch (stateLogo_state)
        {
            case STATE_LOGO_STATE_INIT:
                stateLogo_asyncOp = SceneManager.LoadSceneAsync(stateLogo_sceneName, LoadSceneMode.Additive);
                stateLogo_state = STATE_LOGO_STATE_LOAD;
                break;

            case STATE_LOGO_STATE_LOAD:
                if (stateLogo_asyncOp.isDone)
                {
                    stateLogo_rootGameObject = SceneManager.GetSceneByName(stateLogo_sceneName).GetRootGameObjects()[0];
                    stateLogo_rootGameObject.SetActive(true);
                    stateLogo_state = STATE_LOGO_STATE_WAIT;
                }
                break;

            case STATE_LOGO_STATE_WAIT:
                break;

            case STATE_LOGO_STATE_SWITCH:
                stateLogo_asyncOp = SceneManager.LoadSceneAsync(stateLoading_sceneName, LoadSceneMode.Additive);
                stateLogo_state = STATE_LOGO_STATE_SWITCH_WAIT;
                break;
            case STATE_LOGO_STATE_SWITCH_WAIT:
                if (stateLogo_asyncOp.isDone)
                {
                    stateLoading_rootGameObject = SceneManager.GetSceneByName(stateLoading_sceneName).GetRootGameObjects()[0];
                    StateLoading_SetState(LOADING_STATE_CACHE_INIT);
                    StateManager_SetNextState(STATE_LOADING);
                    stateLogo_state = STATE_LOGO_STATE_EXIT;
                }
                break;

            case STATE_LOGO_STATE_EXIT:
                break;
        }
    }

    /// <summary>
    /// Moves the logo sequence from WAIT to loading the loading scene.
    /// </summary>
    public void StateLogo_SwitchScene()
    {
        stateLogo_state = STATE_LOGO_STATE_SWITCH;
    }
    #endregion LOGO STATE

    #region MAIN MENU STATE
    const string stateMainMenu_sceneName = "UI_MainMenu";
    GameObject stateMainMenu_rootGameObject;
    public Animator stateMainMenu_animator;
    void StateMainMenu_Enter()
    {
        stateMainMenu_rootGameObject.SetActive(true);
        stateMainMenu_animator = stateMainMenu_rootGameObject.GetComponent<Animator>();
    }

    void StateMainMenu_Exit()
    {
        stateMainMenu_rootGameObject.SetActive(false);
        stateLoading_asyncOp = SceneManager.UnloadSceneAsync(stateMainMenu_sceneName);
    }

    void StateMainMenu_Update()
    {

    }

    /// <summary>
    /// Counts the launch, resets stats and info, backs up and saves, then goes through the loading
    /// state to the register scene.
    /// </summary>
    public void StateMainMenu_NewGame()
    {
        Instance.SaveData.CurrentSaveData.addCountOpen();
        Instance.SaveData.DefaultStat();
        Instance.SaveData.DefaultInfo();
        Instance.SaveData.CreateBackUp();
        Instance.SaveData.Save();
        StateLoading_SetState(LOADING_STATE_LOAD_PENDAFTARAN);
        StateManager_SetNextState(STATE_LOADING);
        
    }

    /// <summary>
    /// Counts the launch and saves before DefaultStat, DefaultInfo and Load run, then goes to
    /// gameplay through the loading state. lastCharacterName is changed so that a character
    /// matching the last one shown still gets its textures applied.
    /// </summary>
    public void StateMainMenu_LoadGame()
    {
        Instance.SaveData.CurrentSaveData.addCountOpen();
        Instance.SaveData.Save();
        Debug.Log("load game");
        Instance.SaveData.DefaultStat();
        Instance.SaveData.DefaultInfo();
        Instance.SaveData.Load();
        Instance.SaveData.CreateBackUp();
        StateLoading_SetState(LOADING_STATE_LOAD_GAMEPLAY);
        StateManager_SetNextState(STATE_LOADING);
        Instance.lastCharacterName = "loadgame";
    }
    #endregion MAIN MENU STATE

    #region STATE MANAGER
    /// <summary>
    /// Top-level state IDs. 0 means no state and is the starting current state.
    /// </summary>
    public const int STATE_LOGO = 1;
    public const int STATE_LOADING = 2;
    public const int STATE_MAINMENU = 3;
    public const int STATE_GAMEPLAY = 4;
    public const int STATE_REGISTER = 5;
	public const int STATE_TUTORIAL = 6;

    int stateManager_currentState;
    int stateManager_nextState;
    void StateManager_Init()
    {
        stateManager_currentState = 0;
        stateManager_nextState = STATE_LOGO;
    }

    /// <summary>
    /// The next state's Enter runs before the current state's Exit, so the exit's unload operation
    /// is what stateLoading_asyncOp holds once loading has been entered.
    /// </summary>
    void StateManager_SwitchState()
    {
        if (stateManager_currentState != stateManager_nextState)
        {
            StateManager_EnterNextState();
            StateManager_ExitCurrentState();

            stateManager_currentState = stateManager_nextState;
        }
    }

    void StateManager_Update()
    {
        switch (stateManager_currentState)
        {
            case STATE_LOGO:
                StateLogo_Update();
                break;

            case STATE_LOADING:
                StateLoading_Update();
                break;

            case STATE_MAINMENU:
                StateMainMenu_Update();
                break;

            case STATE_GAMEPLAY:
                StateGameplay_Update();
                break;

            case STATE_REGISTER:
                StateRegister_Update();
                break;
        }
    }

    void StateManager_EnterNextState()
    {
        switch (stateManager_nextState)
        {
            case STATE_LOGO:
                StateLogo_Enter();
                break;

            case STATE_LOADING:
                StateLoading_Enter();
                break;

            case STATE_MAINMENU:
                StateMainMenu_Enter();
                break;

            case STATE_GAMEPLAY:
                StateGameplay_Enter();
                break;

            case STATE_REGISTER:
                StateRegister_Enter();
                break;
        }
    }

    void StateManager_ExitCurrentState()
    {
        switch (stateManager_currentState)
        {
            case STATE_LOGO:
                StateLogo_Exit();
                break;

            case STATE_LOADING:
                StateLoading_Exit();
                break;

            case STATE_MAINMENU:
                StateMainMenu_Exit();
                break;

            case STATE_GAMEPLAY:
                StateGameplay_Exit();
                break;

            case STATE_REGISTER:
                StateRegister_Exit();
                break;
        }
    }

    /// <summary>
    /// Only records the request; the switch happens at the start of the next Update.
    /// </summary>
    public void StateManager_SetNextState(int nextState)
    {
        stateManager_nextState = nextState;
    }
    #endregion STATE MANAGER

    #region REGISTER STATE

    const string stateRegister_sceneName = "UI_Register";
    GameObject stateRegister_rootGameObject;
    void StateRegister_Enter()
    {
        stateRegister_rootGameObject.SetActive(true);
    }

    void StateRegister_Exit()
    {
        stateRegister_rootGameObject.SetActive(false);
        stateLoading_asyncOp = SceneManager.UnloadSceneAsync(stateRegister_sceneName);
    }

    void StateRegister_Update()
    {

    }

    /// <summary>
    /// Stores the entered profile: gender 1 maps to COWOK and any other value to CEWEK, and the
    /// birth month is kept as text. It then saves with a backup and goes through loading to
    /// gameplay.
    /// </summary>
    public void StateRegister_Register(string playerName, string schoolName, int gender, int birthmonth)
    {
        Instance.SaveData.CurrentSaveData.Name = playerName;
        Instance.SaveData.CurrentSaveData.SchoolName = schoolName;
        Instance.SaveData.CurrentSaveData.birthmonth = birthmonth.ToString();
        
        
        if (gender == 1)
        {
            Instance.SaveData.CurrentSaveData.Gender = "COWOK";
        }
        else
        {
            Instance.SaveData.CurrentSaveData.Gender = "CEWEK";
        }

        Instance.SaveData.CreateBackUp();
        Instance.SaveData.Save();
        StateLoading_SetState(LOADING_STATE_LOAD_GAMEPLAY);
        StateManager_SetNextState(STATE_LOADING);
    }

    /// <summary>
    /// Performs the same profile update as StateRegister_Register but stays in the current state.
    /// </summary>
    public void stateRegister_Update(string playerName, string schoolName, int gender, int birthmonth)
    {
        Instance.SaveData.CurrentSaveData.Name = playerName;
        Instance.SaveData.CurrentSaveData.SchoolName = schoolName;
        Instance.SaveData.CurrentSaveData.birthmonth = birthmonth.ToString();
        
        
        if (gender == 1)
        {
            Instance.SaveData.CurrentSaveData.Gender = "COWOK";
        }
        else
        {
            Instance.SaveData.CurrentSaveData.Gender = "CEWEK";
        }
        
        
        Instance.SaveData.CreateBackUp();
        Instance.SaveData.Save();
    }

    #endregion REGISTER STATE

}
