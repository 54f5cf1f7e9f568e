/*
 * Plays the opening as a player would, through play.Run commands that tap, wait or call, each
 * returning the text, animation and music shown. One test picks English, restarts, registers and
 * walks the tutorial. The other starts through play.NewGame. Both end at the first event, checked
 * against Play.Event() and the visual asset lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, from the logo to the first question, through the example's scenes.</summary>
public class StartTests
{
    static string Base(string list, string id)
    {
        // Matches the ID case-insensitively and upper-cases Base to compare with texture names.
        // First throws if the ID is absent.
        var reader = JsonUtility.FromJson<VisualAssetReader>(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.streamingAssetsPath, "TXT", list + ".txt")));
        return reader.data.First(d => d.ID.ToLower() == id.ToLower()).Base.ToUpper();
    }

    static void AssertFirstEvent(string shown, string day)
    {
        SemesterItem row = Play.Event();
        Assert.Contains("DaysText: " + day + " 1", shown);
        Assert.Contains("SemesterText: Semester 1", shown);
        // The placeholders take the name and school given at registration.
        Assert.Contains("Question: " + row.Question.Replace("[namaplayer]", "Budi").Replace("[namasekolah]", "SMA 1"), shown);
        Assert.Contains("Answer1: " + row.Answer_1, shown);
        Assert.Contains("Answer2: " + row.Answer_2, shown);
        Assert.Contains("BannerName: " + row.DisplayName, shown);
        // Only the first background and character renderers are checked, and a missing or Gebetan
        // character is skipped.
        Assert.Equal(Base("BG_LIST", row.Background), GameController.Instance._back[0].material.mainTexture.name);
        if (row.Character != null && row.Character != "Gebetan")
            Assert.Equal(Base("CHARA_LIST", row.Character), GameController.Instance._chara[0].material.mainTexture.name);
    }

    [Fact]
    public void ANewPlayerChoosesEnglishRegistersAndWalksTheTutorial()
    {
        using (var play = new Play())
        {
            string boot = play.Run("wait 2.4");
            Assert.Contains("[anim] UI_Logo: Base.Logo", boot);
            Assert.Contains("TipText: ", boot);
            // The language title may appear up to 0.6 seconds after the tip.
            Assert.Contains("LanguageTitle: PILIH BAHASA", boot + play.Run("wait 0.6"));
            Assert.Contains("[music] test1", play.Run("tap EnglishButton", "wait 12"));
            Assert.True(GameObject.Find("NewGameButton"));

            // After a restart the language screen does not appear again, so the choice was kept.
            play.Restart();
            string second = play.Run("wait 3", "wait 12");
            Assert.DoesNotContain("LanguageTitle", second);
            Assert.Contains("[music] test1", second);
            Assert.Contains("RegisterTitle: Registration", play.Run("tap NewGameButton", "wait 2"));
            // Registers by a direct call with these arguments as they stand; the later gender
            // check shows they give COWOK.
            Assert.Contains("TutorText: Hello Budi, I am your Principal.", play.Run("call GameController StateRegister_Register Budi \"SMA 1\" 1 5", "wait 3"));
            Assert.Contains("TutorText: To win this game", play.Run("tap StartButton"));
            Assert.Contains("TutorText2: Don't forget there will be an exam", play.Run("tap NextButton"));
            Assert.Contains("TutorText: That was my explanation", play.Run("tap NextButton"));
            play.Run("tap DoneButton");
            Assert.False(GameObject.Find("TutorText"));
            AssertFirstEvent(play.Run("wait 4"), "Day");
            Assert.Equal("COWOK", Play.Save.CurrentSaveData.Gender);
        }
    }

    [Fact]
    public void AnIndonesianGirlSkipsTheTutorial()
    {
        using (var play = new Play())
        {
            // Starting in Indonesian with a second argument of 2 records CEWEK and goes straight
            // to the first event.
            string shown = play.NewGame("Indonesia", 2);
            Assert.Equal("CEWEK", Play.Save.CurrentSaveData.Gender);
            AssertFirstEvent(shown, "Hari");
        }
    }
}
