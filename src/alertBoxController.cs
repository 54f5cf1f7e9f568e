/*
 * Runs a rate-us popup. It shows a random sprite, records the player's choice in the save data,
 * and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class alertBoxController : MonoBehaviour
{
	public Image imgPlace;
	public Sprite[] spriteRateUs;

	private void OnEnable()
	{
		// An empty sprite array leaves the current image in place. Range's upper bound is
		// exclusive, so any index from 0 to Length - 1 can be picked.
		if (spriteRateUs.Length > 0)
		{
			imgPlace.sprite = spriteRateUs[UnityEngine.Random.Range(0, spriteRateUs.Length)];
		}
	}

	public void closeButton()
    {
        gameObject.SetActive(false);
    }

    public void goRate()
    {
        GameController.Instance.SaveData.CurrentSaveData.rateDone = true;
        GameController.Instance.SaveData.Save();
        Application.OpenURL("market://details?id=com.dradatec.selbetia");
        gameObject.SetActive(false);
    }

    public void noRate()
    {
        GameController.Instance.SaveData.CurrentSaveData.rateDone = true;
        GameController.Instance.SaveData.Save();
        gameObject.SetActive(false);
    }

    public void laterRate()
    {
        // Stores today's date as a short date string, whose format follows the current culture.
        GameController.Instance.SaveData.CurrentSaveData.lastOpenRate = System.DateTime.Now.ToShortDateString();
        GameController.Instance.SaveData.Save();
        gameObject.SetActive(false);
    }
}
