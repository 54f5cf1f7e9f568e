/*
 * Sets the exam warning text on enable. English is used when the saved Language is exactly
 * "English", and the second language otherwise.
 */
using TMPro;
using UnityEngine;

public class prepareUjianControllerScript : MonoBehaviour
{
    public TMP_Text descText;
    void OnEnable()
    {
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
        {
            descText.text = "Warning\nExam will be held\n7 Days from today";
        }
        else
        {
            descText.text = "Peringatan\nUjian akan diadakan\n7 Hari dari sekarang";
        }
    }

    void Update()
    {
        
    }
}
