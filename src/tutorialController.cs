/*
 * Steps a short tutorial through numbered states, each shown on a big panel with its own buttons.
 * Start shows state 0. Next adds one to currentState and checkState shows that state. State 4,
 * like Skip, calls endTutorial. Text is in English when the saved Language is "English" and in
 * Indonesian otherwise. endTutorial hides the tutorial panels and calls
 * GameController.endTutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorialController : MonoBehaviour
{
    /// <summary>
    /// State 0 is the greeting, states 1 and 2 explain the rules, state 3 asks whether the player
    /// understood, and state 4 finishes. Values above 4 match no case and change nothing.
    /// </summary>
    public int currentState;

    public Image tutorBG;

    public Text txtBig, txtBig2, txtSmall;

    public GameObject bigPanel, bigPanel2, smallPanel, panelDialogBox;

    public GameObject skipButton, startButton, nextButton, nextButtonBig, repeatButton, doneButton;

    private RectTransform smallPanelTrans;
    private Vector2[] rectPos;
    // Start is called before the first frame update
    void Start()
    {
        // The dialog box stays hidden until endTutorial shows it.
        panelDialogBox.SetActive(false);

        smallPanelTrans = smallPanel.GetComponent<RectTransform>();

        rectPos = new Vector2[5];
        rectPos[0] = new Vector2(-670, -440);
        rectPos[1] = new Vector2(-670, -525);
        rectPos[2] = new Vector2(-670, -625);
        rectPos[3] = new Vector2(-670, -720);
        rectPos[4] = new Vector2(-670, -825);

        // The background and first panel are switched on here, because endTutorial switches them
        // off.
        tutorBG.gameObject.SetActive(true);
        bigPanel.SetActive(true);
        smallPanel.SetActive(false);
        nextButtonBig.SetActive(false);

        currentState = 0;
        checkState();
    }

    public void skipTutorialButton()
    {
        endTutorial();
    }

    public void startTutorialButton()
    {
        // Repeat returns to state 0, which brings back the greeting with Skip and Start.
        currentState = 0;
        checkState();
    }

    public void nextTutorialButton()
    {
        currentState += 1;
        checkState();
    }

    /// <summary>
    /// Each state sets only the objects it needs to change, so the view depends on arriving from
    /// the state before. State 2 keeps the buttons from state 1, and state 3 turns off the
    /// bigPanel2 that state 2 turned on.
    /// </summary>
    void checkState()
    {
        string lang = GameController.Instance.SaveData.CurrentSaveData.Language;
        string txt = string.Empty;
        switch (currentState)
        {
            case 0:
                bigPanel.SetActive(true);
                smallPanel.SetActive(false);
                skipButton.SetActive(true);
                startButton.SetActive(true);
                nextButton.SetActive(false);
                repeatButton.SetActive(false);
                doneButton.SetActive(false);

                if (lang == "English") txt = "Hello [namaplayer], I am your Principal. Before you start the game, I'll explain about this game first.";
                else txt = "Halo [namaplayer], Saya Ibu Kepala Sekolah. Sebelum kamu memulai permainan, saya akan menjelaskan tentang permainan ini terlebih dahulu.";
                // Only the greeting replaces the player-name placeholder with the saved Name.
                txtBig.text = txt.Replace(Constants.REPLACED_NAME_WORD, GameController.Instance.SaveData.CurrentSaveData.Name);
                break;
            case 1:
                bigPanel.SetActive(true);
                smallPanel.SetActive(false);
                skipButton.SetActive(false);
                startButton.SetActive(false);
                nextButton.SetActive(true);
                repeatButton.SetActive(false);
                doneButton.SetActive(false);

                if (lang == "English") txt = "To win this game, you should keep the <b>Status Bar</b> stable.\n\nThe way it is to not let them drop to 0 or more than 100 points.";
                else txt = "Untuk memenangkan permainan ini, kamu harus menjaga <b>Status Bar</b> tetap stabil.\n\nCaranya adalah tidak membiarkan mereka hingga sampai titik 0 ataupun 100.";
                txtBig.text = txt;
                break;
            case 2:
                // Swaps to the second panel. nextButton stays visible from state 1, so the player
                // can move on to state 3.
                bigPanel.SetActive(false);
                bigPanel2.SetActive(true);
                if (lang == "English") txt = "Don't forget there will be an exam at the end of each semester, academic status <b>must be above 75 points!</b>";
                else txt = "Jangan Lupa akan ada ujian setiap akhir semester, status akademis <b>harus diatas point 75!</b>";
                txtBig2.text = txt;
                break;
            case 3:
                bigPanel.SetActive(true);
                bigPanel2.SetActive(false);
                nextButton.SetActive(false);
                // Repeat and Done replace Next on the closing question.
                repeatButton.SetActive(true);
                doneButton.SetActive(true);
                
                if (lang == "English") txt = "That was my explanation, understand?";
                else txt = "Sekian penjelasan dari saya, apakah kamu sudah mengerti ?";
                txtBig.text = txt;
                break;
            case 4:
                // Reaching state 4 through Next ends the tutorial the same way Skip does.
                endTutorial();
                break;
        }
    }

    /// <summary>
    /// Hides the tutorial background, shows the dialog box and deactivates bigPanel's parent
    /// object, then hands control to GameController.endTutorial.
    /// </summary>
    public void endTutorial()
    {
        tutorBG.gameObject.SetActive(false);
        panelDialogBox.SetActive(true);
        bigPanel.transform.parent.gameObject.SetActive(false);
        GameController.Instance.endTutorial();
    }
}
