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
        // The fallback name depends on the saved gender value "COWOK".
        string iKan = GameController.Instance.SaveData.CurrentSaveData.Gender == "COWOK" ? "Kanca" : "Sohib";
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
        {
            txtTitle.text = "Exit";
            // When the interest name equals that fallback, the prompt leaves out the name.
            txtText.text = namePerson== iKan? "Are you sure want to back to your Selbetia Life ?": "Are you sure want to leave " +namePerson+ " alone ?";
            txtBtnCancel.text = "Cancel";
            txtBtnExit.text = "Exit";
        }
        else
        {
            txtTitle.text = "Keluar";
            txtText.text = namePerson == iKan ? "Apa anda ingin kembali ke kehidupan Selbetia lagi ?" : "Apa anda yakin mau meninggalkan " + namePerson + " ?";
            txtBtnCancel.text = "Cancel";
            txtBtnExit.text = "Keluar";
        }
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void exitNow()
    {
        Application.Quit();
    }

    void Update()
    {
        // Escape closes this panel through the main menu instead of quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mainMenuController.closePanelCloseGames();
        }
    }

}
