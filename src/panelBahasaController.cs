/*
 * Sets the heading on enable: English for a saved language of exactly "English", the other text
 * otherwise.
 */
using TMPro;

public class panelBahasaController : UnityEngine.MonoBehaviour
{

#pragma warning disable 0649
    [UnityEngine.SerializeField]
    public TMP_Text txtJudul;
#pragma warning restore 0649
    void OnEnable()
    {
        if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
            txtJudul.text = "CHOOSE LANGUAGE";
        else
            txtJudul.text = "PILIH BAHASA";
    }
}
