/*
 * Localizes the exit confirmation panel when it is enabled. exitNow quits the application, and
 * pressing Escape closes the panel through the main menu controller.
 */
using TMPro;
using Selbetia.MainMenu;
using UnityEngine;
public class panelExitController : MonoBehaviour
{
    public TMP_Text txtTitle;
    public TMP_Text txtText;
    public TMP_Text txtBtnCancel;
    public TMP_Text txtBtnExit;
    public MainMenuController mainMenuController;


    void OnEnable()
    {
        string namePerson = GameController.Instance.SaveData.GetPersonInterest();
        // A Gender value of exactly "COWOK" selects the male best-friend name; any other value
        // selects the female one.
        string bestFriend = GameController.Instance.SaveData.CurrentSaveData.Gender == "COWOK" ? Constants.BEST_MALE_FRIEND_NAME : Constants.BEST_FEMALE_FRIEND_NAME;
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
        {
            txtTitle.text = "Exit";
            // If the person of interest is the best friend, the prompt asks about going back to
            // Selbetia Life; otherwise it names that person.
            txtText.text = namePerson== bestFriend? "Are you sure want to back to your Selbetia Life ?": "Are you sure want to leave " +namePerson+ " alone ?";
            txtBtnCancel.text = "Cancel";
            txtBtnExit.text = "Exit";
        }
        else
        {
            txtTitle.text = "Keluar";
            txtText.text = namePerson == bestFriend ? "Apa anda ingin kembali ke kehidupan Selbetia lagi ?" : "Apa anda yakin mau meninggalkan " + namePerson + " ?";
            txtBtnCancel.text = "Cancel";
            txtBtnExit.text = "Keluar";
        }
    }

    public void exitNow()
    {
        Application.Quit();
    }

    void Update()
    {
        // Update only runs while the panel is active, so Escape closes it only while it is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mainMenuController.closePanelCloseGames();
        }
    }

}
