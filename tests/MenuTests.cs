/*
 * Drives the menus through the Play harness, which runs scripted steps such as tap, key, wait,
 * touch and call. Each step returns a text dump of what changed, with lines like "Name: text",
 * "[anim] ..." and "! X is not interactable". Most tests seed a save with SaveAt or ResumeAt, act
 * on the screen, then assert on the dump and on Play.Save.CurrentSaveData.
 */
using Selbetia.UI.Status;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus: continue, new game, extras, pause, game services, settings, credits, exit, cheats.</summary>
public class MenuTests
{
    /// <summary>
    /// GameObject.Find only finds active objects, so this throws unless the gallery page with that
    /// thumbnail is open.
    /// </summary>
    static Sprite Thumb(int slot) { return GameObject.Find("Thumb" + slot + "Button").GetComponent<Image>().sprite; }

    [Fact]
    public void ContinueShowsTheSavedStatsAndResumesTheSavedEvent()
    {
        using (var play = new Play())
        {
            // With no save yet, Continue must be disabled. The menu dump and the tap output are
            // joined, so the message may come from either.
            Assert.Contains("! ContinueButton is not interactable", play.ToMenu("English") + play.Run("tap ContinueButton"));
            // Seeds semester 3 at event 4.100000 with day 7 and social 64, which the continue
            // panel must then show.
            play.SaveAt(3, "4.100000", d => { d.Day = 7; d.Stats[(int)EStatusType.Soc] = 64; });
            Assert.Contains("Value_Soc: 64", play.ToMenu() + play.Run("tap ContinueButton", "wait 2"));
            // Changing the save directly and calling SetStatusBar must update the text to 70, so
            // the bar reads the current save each time it is set.
            Play.Save.CurrentSaveData.Stats[(int)EStatusType.Soc] = 70;
            GameObject.Find("Bar_Soc").GetComponent<StatusBar>().SetStatusBar();
            Assert.Equal("70", GameObject.Find("Value_Soc").GetComponent<TMPro.TMP_Text>().text);
            // Resuming restores the day, the semester and the stored event's question on screen.
            string resumed = play.Run("tap ContinueGameButton", "wait 5");
            Assert.Contains("DaysText: Day 7", resumed);
            Assert.Contains("SemesterText: Semester 3", resumed);
            Assert.Contains("Question: I made too much lunch. Want some?", resumed);

            // A save that ended in a game over, here MIN_KES, disables Continue again.
            play.SaveAt(3, "4.100000", d => d.GameOverState = (int)GAME_OVER.MIN_KES);
            Assert.Contains("! ContinueButton is not interactable", play.ToMenu() + play.Run("tap ContinueButton"));
        }
    }

    [Fact]
    public void NewGameOverASavedGameAsksFirstAndTheCheatStartsAtItsSemester()
    {
        using (var play = new Play())
        {
            play.SaveAt(2, "1.100000");
            // Starting over when a save exists asks for confirmation. No leaves the save alone,
            // and the cheat entry asks the same question.
            Assert.Contains("WarningText: Start over?", play.ToMenu() + play.Run("tap NewGameButton"));
            play.Run("tap WarningNoButton");
            Assert.Contains("WarningText: Start over?", play.Run("call UI_MainMenu NewGameCheat 4"));
            Assert.Contains("RegisterTitle: Registration", play.Run("tap WarningYesButton", "wait 2"));
            // Registration is completed by calling StateRegister_Register directly. The cheat's
            // argument 4 makes the game open at semester 4, without the tutorial text.
            string game = play.Run("call GameController StateRegister_Register Budi \"SMA 1\" 1 5", "wait 5");
            Assert.Contains("SemesterText: Semester 4", game);
            Assert.DoesNotContain("TutorText", game);
        }
    }

    [Theory]
    [InlineData("English", "BiodataText: Birth Date : 11 November", "Hopefull Budi can help her")]
    [InlineData("Indonesia", "BiodataText: Tanggal Lahir : 11 November", "Semoga Budi bisa membantunya")]
    public void ExtrasShowWhatTheSaveUnlocked(string language, string bio, string named)
    {
        using (var play = new Play())
        {
            // mitaEvent "0011" unlocks two of Mita's four CGs. The thumbnails below show the last
            // characters mapping to the first CGs, matching PlayTests, where the first CG gives
            // "0001".
            play.SaveAt(2, "1.100000", d => d.mitaEvent = "0011", language);
            play.ToMenu();
            play.Run("tap ExtrasButton", "wait 2", "tap GalleryButton");
            Assert.True(GameObject.Find("GalleryMitaButton").GetComponent<Button>().interactable);
            Assert.False(GameObject.Find("GalleryRikaButton").GetComponent<Button>().interactable);
            play.Run("tap GalleryMitaButton");
            // Locked slots show the sprite named blank and cannot be tapped.
            Assert.Equal(new[] { "Mita_1", "Mita_2", "blank", "blank" }, new[] { Thumb(0).name, Thumb(1).name, Thumb(2).name, Thumb(3).name });
            Assert.Contains("! Thumb2Button is not interactable", play.Run("tap Thumb2Button"));
            Assert.Contains("[anim] CgViewer: mita_2", play.Run("tap Thumb1Button"));
            Animator viewer = GameObject.Find("CgViewer").GetComponent<Animator>();
            // Touching the open viewer sets its Animator's click parameter. Closing plays idle and
            // removes the viewer.
            play.Run("touch CgViewer");
            Assert.True(viewer.GetBool("click"));
            Assert.Contains("[anim] CgViewer: idle", play.Run("tap CgCloseButton"));
            Assert.False(GameObject.Find("CgViewer"));

            // Escape backs out of the gallery before the biodata page is opened.
            play.Run("key Escape", "key Escape", "tap BiodataButton", "tap BiodataMitaButton");
            string page = play.Run("show");
            Assert.Contains("BiodataName: Paramita", page);
            // The birth-date line and the descriptive sentence come from the selected language.
            Assert.Contains(bio, page);
            Assert.Contains(named, page);
            play.Run("key Escape", "key Escape", "key Escape");
            // Leaving extras fades out. The Fader is present right after the last Escape, and both
            // it and PanelExtras are gone two seconds later.
            Assert.True(GameObject.Find("Fader"));
            play.Run("wait 2");
            Assert.False(GameObject.Find("PanelExtras") || GameObject.Find("Fader"));
        }
    }

    [Theory]
    [InlineData("English", new[] { "<b>Mood</b>", "<b>Money</b>", "<b>Health</b>", "<b>Academic</b>", "<b>Social</b>" })]
    [InlineData("Indonesia", new[] { "<b>Perasaan</b>", "<b>Keuangan</b>", "<b>Kesehatan</b>", "<b>Akademis</b>", "<b>Sosial</b>" })]
    public void EachTooltipShowsItsTextByLanguage(string language, string[] titles)
    {
        using (var play = new Play())
        {
            // A null edit with a language puts the game straight into play, with the five stat
            // tooltip buttons on screen.
            play.ResumeAt(2, "1.100000", null, language);
            string[] tips = { "TipMoodButton", "TipMoneyButton", "TipHealthButton", "TipAcademicButton", "TipSocialButton" };
            for (int i = 0; i < tips.Length; i++)
            {
                // Titles arrive wrapped in TextMeshPro bold tags, so the expected text includes
                // them.
                Assert.Contains("ToolTipText: " + titles[i], play.Run("tap " + tips[i]));
                play.Run("tap ToolTipBlocker");
                // The tooltip must be gone before the next button is tapped.
                Assert.False(GameObject.Find("ToolTip"));
            }
        }
    }

    [Fact]
    public void EscapePausesAndThePauseMenuTurnsTheSoundAndReturnsToTheMenu()
    {
        using (var play = new Play())
        {
            play.ResumeAt(2, "1.100000");
            Assert.Contains("[anim] UI_InGameMenu: Base.UI_InGameMenu_Pause", play.Run("key Escape"));
            Assert.True(GameObject.Find("PausePanel"));
            // The dump reports music track 6. Sound off pauses that track rather than stopping it,
            // and sound on resumes it.
            Assert.Contains("[music] 6 (paused)", play.Run("tap SoundOffButton"));
            Assert.Equal("checked", GameObject.Find("SoundOffCheck").GetComponent<Image>().sprite.name);
            Assert.Contains("[music] 6", play.Run("tap SoundOnButton"));
            Assert.Equal("checked", GameObject.Find("SoundOnCheck").GetComponent<Image>().sprite.name);
            Assert.Contains("[device] open URL https://play.google.com/store", play.Run("tap WebButton"));
            play.Run("tap ResumeButton");
            Assert.False(GameObject.Find("PausePanel"));
            // Returning to the main menu from pause keeps the player's name in the save, unlike
            // the game-over route in PlayTests, which clears it.
            play.Run("tap PauseButton", "tap PauseMainMenuButton", "wait 3");
            Assert.True(GameObject.Find("UI_MainMenu"));
            Assert.Equal("Budi", Play.Save.CurrentSaveData.Name);
        }
    }

    [Fact]
    public void TheMainMenuSignsInAndOpensItsPanels()
    {
        using (var play = new Play())
        {
            play.SaveAt(2, "1.100000");
            play.Run("wait 3");
            // Sign-in completes later. Three seconds in, the achievement button does not exist
            // yet, and it appears enabled once the signed-in line shows up within ten more
            // seconds.
            Assert.False(GameObject.Find("AchievementButton"));
            Assert.Contains("[play games] signed in", play.Run("wait 10"));
            Assert.True(GameObject.Find("AchievementButton").GetComponent<Button>().interactable);
            Assert.Contains("[play games] achievements: ", play.Run("tap AchievementButton"));
            // Signing out disables the button but leaves it in place, and records isLogin as 2.
            Assert.Contains("[play games] signed out", play.Run("tap ProfileButton", "wait 2", "tap SignOutButton"));
            Assert.False(GameObject.Find("AchievementButton").GetComponent<Button>().interactable);
            Assert.Equal(2, Play.Save.CurrentSaveData.isLogin);
            play.Run("tap ProfileCloseButton");

            Assert.Contains("SettingTitle: Settings", play.Run("tap SettingButton"));
            play.Run("tap SettingCloseButton");
            Assert.Contains("MoreGamesTitle: More games", play.Run("tap MoreGamesButton"));
            Assert.Contains("[device] open URL", play.Run("tap MoreGamesWebButton"));
            play.Run("tap MoreGamesCloseButton");
            string credits = play.Run("tap CreditsButton", "wait 2");
            Assert.Contains("[anim] PanelCredits: scrollingAnimation", credits);
            Assert.Contains("CreditsText: Credits", credits);
            // Closing credits plays the loading animation and leaves the main menu panel hidden
            // until the UI_MainMenu background is touched.
            Assert.Contains("[anim] UI_Loading: Base.UI_Loading_Show", play.Run("tap CreditsCloseButton", "wait 1"));
            play.Run("wait 2");
            Assert.False(GameObject.Find("PanelMainMenu"));
            play.Run("touch UI_MainMenu");
            Assert.True(GameObject.Find("PanelMainMenu"));
        }
    }

    [Theory]
    [InlineData("English", 0, "ExitText: Are you sure want to back to your")]
    [InlineData("English", 2, "ExitText: Are you sure want to leave Mita alone ?")]
    [InlineData("Indonesia", 2, "ExitText: Apa anda yakin mau meninggalkan Mita ?")]
    public void EscapeOpensTheExitPanel(string language, int mita, string text)
    {
        using (var play = new Play())
        {
            // Play.Flags sets the Mita flag. At 0 the exit prompt is the generic one, and at 2 it
            // names Mita, in either language.
            play.SaveAt(2, "1.100000", d => Play.Flags(d, "Mita", mita), language);
            play.ToMenu();
            Assert.Contains(text, play.Run("key Escape"));
            // A second Escape closes the exit panel instead of quitting.
            play.Run("key Escape");
            Assert.False(GameObject.Find("PanelClose"));
            play.Restart();
            play.ToMenu();
            // After a restart, the exit button quits through the host, which records it in Quit.
            Assert.Contains("[device] quit", play.Run("key Escape", "tap ExitButton"));
            Assert.True(play.Host.Quit);
        }
    }

    [Fact]
    public void TheCheatsSetTheFiveStats()
    {
        using (var play = new Play())
        {
            play.ResumeAt(2, "1.100000");
            // Low and high set all five stats to 5 and to 95. Reset restores 75 and four 50s, the
            // same values that a second chance or a retry restores in PlayTests.
            play.Run("tap CheatLowButton");
            Assert.Equal(new[] { 5, 5, 5, 5, 5 }, Play.Save.CurrentSaveData.Stats);
            Assert.Contains("Value_Soc: 95", play.Run("tap CheatHighButton"));
            Assert.Equal(new[] { 95, 95, 95, 95, 95 }, Play.Save.CurrentSaveData.Stats);
            play.Run("tap CheatResetButton");
            Assert.Equal(new[] { 75, 50, 50, 50, 50 }, Play.Save.CurrentSaveData.Stats);
        }
    }
}
