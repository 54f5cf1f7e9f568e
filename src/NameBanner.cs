/*
 * Shows a character's name banner: it looks up a sprite by character name and hides the banner
 * when no sprite exists.
 */
using Selbetia.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NameBanner : MonoBehaviour
{
    public NameBannerTable BannerData;

    private Image _bannerBG;
    private TextMeshProUGUI _bannerText;

    private void Start()
    {
        // The image and text are cached in Start, so SetBanner must not be called before Start has
        // run.
        _bannerBG = GetComponent<Image>();
        _bannerText = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void SetBanner(string charName)
    {
        var newBanner = BannerData.GetBanner(charName);
        if (newBanner != null)
        {
            _bannerBG.gameObject.SetActive(true);
            _bannerBG.sprite = newBanner;
            // The SELF_NAME placeholder in the name is replaced with the player's saved name.
            _bannerText.text = charName.Replace(Constants.SELF_NAME, GameController.Instance.SaveData.CurrentSaveData.Name);
        }
        else
        {
            _bannerBG.gameObject.SetActive(false);
        }
    }
}
