/*
 * Runs a panel that offers a video ad for a remedial class. On enable it shows a waiting message
 * and asks checkConnectionClass whether the internet is reachable. If it is, the ad system is
 * started and a coroutine polls for up to 10 seconds for a loaded video ad, animating dots on the
 * message; the result then shows or hides the ad button. Without a connection, the ad button stays
 * hidden and a disconnected message appears. Texts follow the saved Language, with English used
 * only for the exact value "English".
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using TMPro;

public class panelAdsController : MonoBehaviour {
    #pragma warning disable 0649
    [SerializeField]
    public TMP_Text txtTitle;
    [SerializeField]
    public TMP_Text txtContent;
    [SerializeField]
    public TMP_Text txtButtonCancel;
    [SerializeField]
    public Button btnads;
    [SerializeField]
    public Button btnCancel;
    [SerializeField]
    public Button btnRestart;

    IEnumerator checkInternetCoroutine;
    /// <summary>
    /// Found in Awake, so an active object named debugText3 must exist when the panel first wakes.
    /// </summary>
    Text debugText3;

    /// <summary>
    /// Holds the waiting message set in OnEnable. The wait loop redraws txtContent as this text
    /// plus zero to three dots.
    /// </summary>
    public string contentString;

    void Awake()
    {
        debugText3 = GameObject.Find("debugText3").GetComponent<Text>();
    }

    void OnEnable()
    {
        // Every enable starts from the same state: ad button hidden and disabled, cancel shown,
        // restart hidden.
        btnads.interactable = false;
        btnads.gameObject.SetActive(false);
        btnCancel.gameObject.SetActive(true);
        btnRestart.gameObject.SetActive(false);
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
            txtContent.text = "Teacher still in meeting about your condition please wait\n.";
        else
            txtContent.text = "Guru-guru sedang merapatkan kondisi anda silakan tunggu\n.";
        contentString = txtContent.text;

        debugText3.text = "ads internet check";
            genericSingletonClass<checkConnectionClass>.Instance.internetCheck(callbackCheckInternetConnection);
    }


    IEnumerator waitInSeconds(float seconds, System.Action action) {
        yield return new WaitForSeconds(seconds);
        action();
    }
    IEnumerator waitUntilAdsReadyOrTimeout(float secondsTimeout, System.Action<bool> action)
    {
        float timer = 0;
        float timerTemp = 0;
        bool loaded = false;
        string dotString = string.Empty;
        // Polls once per frame until an ad loads or secondsTimeout passes, then calls action with
        // whether one loaded.
        while (!loaded && timer < secondsTimeout)
        {
            timer += Time.deltaTime;
            loaded = adsController.IsVideoAdLoaded();
            // timerTemp holds the previous frame's timer rounded up, so a dot is added on the
            // first frame and then about once per second. For example, timer 1.02 against
            // timerTemp 1 adds a dot, and timerTemp becomes 2. The dots cycle ".", "..", "...",
            // then none.
            if(timer > timerTemp)
            {
                dotString = (dotString.Length > 2) ? (string.Empty) : (dotString + ".");
                txtContent.text = contentString + dotString;
            }
            timerTemp = Mathf.CeilToInt(timer);
            yield return null;
        }

        action(loaded);
        yield return null;
    }

    void activeAdsTab(bool active)
    {
        if (active)
        {
            btnads.gameObject.SetActive(true);
            btnads.interactable = true;
            btnCancel.gameObject.SetActive(true);
            if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
                txtContent.text = "Limited chance! you're being sponsored to join a remidial class\nby watching video Ads";
            else
                txtContent.text = "Dapat sponsor ikut Remidial\nnonton video ads dulu! Kesempatan terbatas";
        }
        else
        {
            btnads.gameObject.SetActive(false);
            btnads.interactable = false;
            btnCancel.gameObject.SetActive(true);
            if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
                txtContent.text = "Sorry, you've got no sponsor to join remidial class, please try again later";
            else
                txtContent.text = "Anda tidak memiliki sponsor untuk ikut Kelas remidial, silakan coba lain kali";
        }
    }

    void callbackCheckInternetConnection(bool isConnected)
    {
        Debug.Log("ads callback");
        debugText3.text = "callback check internet " + isConnected.ToString();
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
        {
            txtTitle.text = "Confirm";
            txtButtonCancel.text = "Cancel";
        } else {
            txtTitle.text = "Konfirmasi";
            txtButtonCancel.text = "Batal";
        }

        // The ad button becomes usable only through activeAdsTab, after the wait coroutine reports
        // a loaded ad.
        if (isConnected) {
            genericSingletonClass<adsController>.Instance.adsInit();
            StartCoroutine(waitUntilAdsReadyOrTimeout(10f, activeAdsTab));
        }
        else {
            btnads.gameObject.SetActive(false);
            btnads.interactable = false;
            btnCancel.gameObject.SetActive(true);
            if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
                txtContent.text = "You're disconnected.. please connect to internet and try again";
            else
                txtContent.text = "Anda terputus dari internet.. silakan sambungkan kembali dan coba lagi";
        }
    }


    public void restartGame() {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}
