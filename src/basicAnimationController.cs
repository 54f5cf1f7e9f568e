using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class basicAnimationController : MonoBehaviour
{

    public InGameMenuController igmc;
    public void disableObject()
    {
        gameObject.SetActive(false);
        igmc.InreaseSemester();
    }
    public void doneUjian()
    {
        
        transform.parent.parent.parent.GetChild(0).gameObject.SetActive(true);
        StartCoroutine("waitToDisable");
    }
    IEnumerator waitToDisable()
    {
        yield return new WaitForSeconds(0.5f);
        disableObject();
        yield return null;
    }
    public void failedUjian()
    {
        GAME_OVER gameOverState = GameController.Instance.SaveData.CheckNewSemesterStatsPass() ? GAME_OVER.NO : GAME_OVER.TINGGAL_KELAS;
        GameController.Instance.SaveData.CurrentSaveData.GameOverState = (int)gameOverState;
        igmc.GameOver();
    }
    public void vibrateHandheld()
    {
#if UNITY_IOS || UNITY_ANDROID
        Handheld.Vibrate();
#endif
    }
}
