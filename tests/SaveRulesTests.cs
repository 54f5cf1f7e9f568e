/*
 * Checks the save rules through the static Play.Save helper, inside an open Play as the game uses
 * it. Each test first calls NewGame to put stats and info back to defaults. It then changes stats
 * or flags and asserts on CurrentSaveData or on the interest and requirement checks.
 */
using Selbetia.UI.Status;
using Xunit;

/// <summary>The save's rules, through SaveDataHelper on the boot scene's GameController as the game calls it.</summary>
public class SaveRulesTests
{
    /// <summary>
    /// Resets the shared helper to default stats and info, and sets the gender that
    /// GetPersonInterest reads. Returns that same helper.
    /// </summary>
    static SaveDataHelper NewGame(Play play, string gender = "COWOK")
    {
        Play.Save.DefaultStat();
        Play.Save.DefaultInfo();
        Play.Save.CurrentSaveData.Gender = gender;
        return Play.Save;
    }

    /// <summary>
    /// Each row is a change from the default stat, the GAME_OVER expected afterwards, and the
    /// clamped value. The 49 and -49 rows give 99 and 1, so the default is 50 and both bounds are
    /// inclusive. Aka ends the game only at 0, since reaching 100 gives NO. The other stats end it
    /// at either bound.
    /// </summary>
    [Theory]
    [InlineData(EStatusType.Aka, -50, GAME_OVER.LOW_AKA, 0)]
    [InlineData(EStatusType.Aka, -70, GAME_OVER.LOW_AKA, 0)]
    [InlineData(EStatusType.Aka, 50, GAME_OVER.NO, 100)]
    [InlineData(EStatusType.Aka, 70, GAME_OVER.NO, 100)]
    [InlineData(EStatusType.Kes, -50, GAME_OVER.MIN_KES, 0)]
    [InlineData(EStatusType.Kes, 60, GAME_OVER.MAX_KES, 100)]
    [InlineData(EStatusType.Mod, -60, GAME_OVER.MIN_MOD, 0)]
    [InlineData(EStatusType.Mod, 50, GAME_OVER.MAX_MOD, 100)]
    [InlineData(EStatusType.Mon, -50, GAME_OVER.MIN_MON, 0)]
    [InlineData(EStatusType.Mon, 60, GAME_OVER.MAX_MON, 100)]
    [InlineData(EStatusType.Soc, -60, GAME_OVER.MIN_SOC, 0)]
    [InlineData(EStatusType.Soc, 50, GAME_OVER.MAX_SOC, 100)]
    [InlineData(EStatusType.Soc, 49, GAME_OVER.NO, 99)]
    [InlineData(EStatusType.Kes, -49, GAME_OVER.NO, 1)]
    public void AStatAtOrPastABoundEndsTheGame(EStatusType type, int change, GAME_OVER expected, int clamped)
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            save.AddStat(type, change);
            // GameOverState is held as an int, so the enum is cast before comparing.
            Assert.Equal((int)expected, save.CurrentSaveData.GameOverState);
            Assert.Equal(clamped, save.CurrentSaveData.Stats[(int)type]);
        }
    }

    /// <summary>
    /// Mon at 0 sets MIN_MON, and a later Soc at 100 does not replace it with MAX_SOC.
    /// </summary>
    [Fact]
    public void TheFirstGameOverStaysUntilReset()
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            save.AddStat(EStatusType.Mon, -50);
            save.AddStat(EStatusType.Soc, 50);
            Assert.Equal((int)GAME_OVER.MIN_MON, save.CurrentSaveData.GameOverState);
        }
    }

    /// <summary>
    /// The Aka check is inclusive at 75, and the other stats stay at their defaults.
    /// </summary>
    [Fact]
    public void ANewSemesterNeedsAka75()
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            save.SetStat(EStatusType.Aka, 74);
            Assert.False(save.CheckNewSemesterStatsPass());
            save.SetStat(EStatusType.Aka, 75);
            Assert.True(save.CheckNewSemesterStatsPass());
        }
    }

    /// <summary>
    /// A requirement is a comma list of Name:count items, and all of them must hold. An empty
    /// string passes.
    /// </summary>
    [Fact]
    public void ARequirementListFailsOnAnyItem()
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            save.CurrentSaveData.AddFlag("Mita");
            save.CurrentSaveData.AddFlag("Mita");
            Assert.True(save.CheckRequirementValid("Mita:2"));
            Assert.False(save.CheckRequirementValid("Mita:2,Rika:1"));
            Assert.True(save.CheckRequirementValid(""));
        }
    }

    /// <summary>
    /// Interest_ names feed one Interest flag, not flags of their own. These two calls leave
    /// Interest at 1, and FlagName holds each name once, in first-added order.
    /// </summary>
    [Fact]
    public void AddFlagCountsNamesAndInterest()
    {
        using (var play = new Play())
        {
            SaveData data = NewGame(play).CurrentSaveData;
            data.AddFlag("Rika");
            data.AddFlag("Rika");
            data.AddFlag("Interest_Rika");
            data.AddFlag("Interest_null");
            Assert.Equal(2, data.GetFlagValueByName("Rika"));
            Assert.Equal(1, data.GetFlagValueByName("Interest"));
            Assert.Equal(0, data.GetFlagValueByName("Interest_Rika"));
            Assert.Equal(new[] { "Rika", "Interest" }, data.FlagName);
        }
    }

    /// <summary>
    /// Only a flag at exactly 2 names a person, so Lena at 3 falls back. The fallback depends on
    /// gender: Kanca for COWOK, Sohib for CEWEK.
    /// </summary>
    [Fact]
    public void APersonOfInterestNeedsAFlagAtExactlyTwo()
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            Assert.Equal("Kanca", save.GetPersonInterest());
            save.CurrentSaveData.AddFlag("Agnes");
            save.CurrentSaveData.AddFlag("Lena");
            save.CurrentSaveData.AddFlag("Lena");
            Assert.Equal("Lena", save.GetPersonInterest());
            save.CurrentSaveData.AddFlag("Lena");
            Assert.Equal("Kanca", save.GetPersonInterest());
            save.CurrentSaveData.Gender = "CEWEK";
            Assert.Equal("Sohib", save.GetPersonInterest());
        }
    }

    /// <summary>
    /// In semester 5, Mita at 2 with six Interest flags is not enough. The seventh makes Mita both
    /// the person and the love interest. Without it, GetLoveInterest returns null rather than a
    /// fallback.
    /// </summary>
    [Fact]
    public void FromSemesterFiveThePersonOfInterestIsTheLoveInterest()
    {
        using (var play = new Play())
        {
            SaveDataHelper save = NewGame(play);
            save.CurrentSaveData.AddFlag("Mita");
            save.CurrentSaveData.AddFlag("Mita");
            for (int i = 0; i < 6; i++) save.CurrentSaveData.AddFlag("Interest_Mita");
            save.CurrentSaveData.Semester = 5;
            Assert.Equal("Kanca", save.GetPersonInterest());
            Assert.Null(save.GetLoveInterest());
            save.CurrentSaveData.AddFlag("Interest_Mita");
            Assert.Equal("Mita", save.GetPersonInterest());
            Assert.Equal("Mita", save.GetLoveInterest());
        }
    }
}
