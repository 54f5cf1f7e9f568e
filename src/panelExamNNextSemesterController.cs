/*
 * On enable, sets the exam-in-progress label and image by language. English uses sprite index 1
 * and anything else uses index 0, so the array needs at least two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class panelExamNNextSemesterController : MonoBehaviour
{
    public Text txtUjianDilaksanakan;
    public Image imgWin;
    public Sprite[] imgWinSprite;
    void OnEnable()
    {
        if(GameController.Instance.SaveData.CurrentSaveData.Language == "English")
        {
            txtUjianDilaksanakan.text = "EXAM IS COMMENCING...";
            imgWin.sprite = imgWinSprite[1];
            return;
        }
        txtUjianDilaksanakan.text = "UJIAN SEDANG DILAKSANAKAN...";
        imgWin.sprite = imgWinSprite[0];
    }

    void Update()
    {
        
    }
}
