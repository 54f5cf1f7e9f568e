/*
 * xUnit tests that run the game's small components inside a Play session over the stub engine.
 * Each case loads or builds scenes, lets frames pass with commands such as "wait", "screen" or
 * "tap", and then checks component state, printed output or the save data. The handle test needs
 * no session because it only works on a plain array. Each session is disposed at the end of its
 * using block.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Selbetia.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The small components, as the game's scenes hold them.</summary>
public class ComponentTests
{
    /// <summary>
    /// Regex.Escape makes the part match literally, and Matches counts occurrences that do not
    /// overlap.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    [Fact]
    public void TheCameraKeepsTheWidthOnANarrowScreen()
    {
        using (var play = new Play())
        {
            // 11.52 is 9.6 × 1080 / 900, so on the narrower 900-pixel screen the visible width
            // stays that of a 1080 × 1920 screen. Going back to 1080 wide restores 9.6.
            Assert.Equal(9.6f, Camera.main.orthographicSize, 3);
            play.Run("screen 900 1920");
            Assert.Equal(11.52f, Camera.main.orthographicSize, 3);
            play.Run("screen 1080 1920");
            Assert.Equal(9.6f, Camera.main.orthographicSize, 3);
        }
    }

    [Fact]
    public void ACharacterPlaysItsScenesStateAndShowsItsName()
    {
        using (var play = new Play())
        {
            GameController.Instance.GetComponent<SceneLoader>().LoadScene("Char_Rika");
            // Letting frames pass gives the requested scene time to load before its first root is
            // looked up.
            play.Run("wait 0.1");
            CharController character = SceneManager.GetSceneByName("Char_Rika").GetRootGameObjects()[0].GetComponent<CharController>();
            character.SetCharParam("Smile");
            // An empty parameter is expected to leave the Smile state in place rather than reset
            // it.
            character.SetCharParam("");
            Assert.Equal("Base Layer.Char_Rika_Smile", character.animator.state);
            character.SetDisplayName("Rika");
            Assert.Equal("Rika", character.displayName.text);
        }
    }

    [Fact]
    public void TheNameBannerMatchesAnyCaseAndFallsBackToTheLastEntry()
    {
        using (var play = new Play())
        {
            play.NewGame();
            NameBanner banner = Object.FindObjectOfType<NameBanner>();
            Image image = banner.GetComponent<Image>();
            banner.SetBanner("rIKA");
            // The lookup ignores case, so "rIKA" still finds the Rika banner.
            Assert.Equal("BANNER_RIKA", image.sprite.name);
            banner.SetBanner("Stranger");
            // A name with no entry falls back to the last entry's background.
            Assert.Equal(banner.BannerData.Data.Last().BannerBG, image.sprite);
            // Passing "Self" through a command is expected to show the banner for the name Budi.
            Assert.Contains("BannerName: Budi", play.Run("call NameBanner SetBanner Self"));
            banner.SetBanner("");
            Assert.False(banner.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DebugTextTypesAndBreaksBeforeAWordThatWouldWrap()
    {
        using (var play = new Play())
        {
            var go = new GameObject("Debug");
            Text text = go.AddComponent<Text>();
            // With the stub Text's default fontSize of 40, a width of 400 gives 20 glyphs per
            // line, which is where the limit of 20 in the assertion below comes from.
            text.rectTransform.sizeDelta = new Vector2(400, 400);
            go.AddComponent<DebugBehaviour>().displayText = text;
            play.Run("wait 3");
            string[] lines = text.text.Split('\n');
            Assert.True(lines.Length > 3);
            Assert.All(lines, l => Assert.True(l.Length <= 20, l));
            // The break falls before "sit", the word that would run past 20 characters, rather
            // than inside it.
            Assert.StartsWith("Lorem ipsum dolor\nsit amet,", text.text);
            go.GetComponent<DebugBehaviour>().ShowAll();
            Assert.EndsWith("id est laborum.", text.text);
            // ShowAll is expected to drop the inserted line breaks and show the whole text at
            // once.
            Assert.DoesNotContain("\n", text.text);
        }
    }

    [Fact]
    public void SceneLoaderHandlesUseTheFirstFreeSlot()
    {
        var handles = new SceneLoaderHandle[3];
        Assert.Equal(0, SceneLoaderHandle.GetFreeHandle(handles));
        handles[0] = new SceneLoaderHandle { buildIndex = 7 };
        handles[1] = new SceneLoaderHandle { buildIndex = 8 };
        // The first two slots are taken, so the first null slot is index 2.
        Assert.Equal(2, SceneLoaderHandle.GetFreeHandle(handles));
        Assert.Equal(1, SceneLoaderHandle.GetHandleIndex(handles, 8));
        Assert.Equal(-1, SceneLoaderHandle.GetHandleIndex(handles, 9));
        SceneLoaderHandle.RemoveHandle(handles, 0);
        Assert.Equal(0, SceneLoaderHandle.GetFreeHandle(handles));
        handles[0] = handles[2] = new SceneLoaderHandle();
        // With every slot filled, -1 means there is no free handle.
        Assert.Equal(-1, SceneLoaderHandle.GetFreeHandle(handles));
        SceneLoaderHandle.ClearHandles(handles);
        Assert.All(handles, Assert.Null);
    }

    [Fact]
    public void EachAchievementIsReportedOncePerSave()
    {
        using (var play = new Play())
        {
            Play.Save.DefaultInfo();
            gpsController.Instance.startGPS();
            gpsController.Instance.SignOut(signedIn => Assert.False(signedIn));
            // This check runs while signed out, so it must not count as the one report of this
            // key.
            gpsController.Instance.checkAchievement("1/5/0");
            gpsController.Instance.SignIn(signedIn => Assert.True(signedIn));
            gpsController.Instance.checkAchievement("1/5/0");
            gpsController.Instance.checkAchievement("1/5/0");
            gpsController.Instance.checkAchievement("day/120/null");
            gpsController.Instance.checkAchievement("day/300/Mita");
            string printed = play.Printed;
            // The same key is checked three times in total, but its achievement is printed only
            // once.
            Assert.Equal(1, Count(printed, "ACHIEVEMENT_ID_MOS"));
            Assert.Equal(1, Count(printed, "ACHIEVEMENT_ID_JOMBLO_EXPERT"));
            // This achievement is never reported by these checks, so it must not appear in the
            // output at all.
            Assert.Equal(0, Count(printed, "ACHIEVEMENT_ID_JOMBLO_DEWA"));
            // Afterwards, the saved achievementList must begin with exactly this prefix.
            Assert.Equal("10000000000000000000000111000", Play.Save.CurrentSaveData.achievementList.Substring(0, 29));
        }
    }

    [Fact]
    public void ASingletonInASceneKeepsItsObjectWhenAnEarlierAwakeLooksItUp()
    {
        using (var play = new Play())
        {
            EventManager manager = null;
            SceneManager.Register("Singleton", () =>
            {
                new GameObject("Bars").AddComponent<Selbetia.UI.Status.StatusBarController>();
                manager = new GameObject("EventManager").AddComponent<EventManager>();
            });
            SceneManager.LoadSceneAsync("Singleton", LoadSceneMode.Additive);
            // The first frame completes the pending additive load and wakes both objects. The
            // bars' Awake runs first and looks up the manager. The second frame runs Start and any
            // deferred destroys.
            play.Host.Frame();
            play.Host.Frame();
            Assert.True(manager);
            // The manager must still exist afterwards and be the instance that the singleton
            // reports.
            Assert.Same(manager, EventManager.Instance);
        }
    }

    [Fact]
    public void TextsFollowTheSavedLanguageAndItsChange()
    {
        using (var play = new Play())
        {
            play.ToMenu("Indonesia");
            var localization = GameController.Instance.GetComponent<LocalizationManager>();
            Assert.Contains("SettingTitle: Pengaturan", play.Run("tap SettingButton"));
            // This expectation holds while the saved language is still Indonesia.
            Assert.Equal("", localization.GetText("Tidak ada"));
            // Switching to English must update texts that are already shown, such as the settings
            // title.
            Assert.Contains("SettingTitle: Settings", play.Run("tap LanguageButton", "tap EnglishButton"));
            Assert.Equal("Settings", localization.GetText("Pengaturan"));
        }
    }
}
