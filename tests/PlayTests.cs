/*
 * Plays the game through the Play harness, either from a new game or from a seeded save. It steps
 * with Next, which answers the current event (with a given answer number when one is passed) and
 * returns the screen dump. The tests cover stat changes from answers, branching and requirement
 * fallbacks, random blocks, the day-52 alert and day-60 exam, and game overs with second chances
 * through ads or the store. They also cover the graduation endings and the rate prompt.
 * Process-wide state (the current culture, proxy environment variables, the purchasing flag) is
 * restored in finally blocks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Selbetia.UI.Status;
using UnityEngine;
using Xunit;

/// <summary>Playing through, from the start as a player would, through the example's scenes.</summary>
public class PlayTests
{
    [Fact]
    public void AnswersMoveTheStatsAndMakeAHeroineThePersonOfInterest()
    {
        using (var play = new Play())
        {
            play.NewGame();
            // The first answer moves academic from 50 to 55, shown with a +5 difference, and mood
            // to 52.
            string answered = play.Run("tap Answer1Button", "wait 1");
            Assert.Contains("Value_Aka: 55", answered);
            Assert.Contains("Difference_Aka: +5", answered);
            Assert.Contains("Value_Mod: 52", answered);
            Assert.Contains("Question: Mita is reading a novel and Agnes is solving maths. Who do you sit with?", play.Run("tap Answer1Button"));
            // The stat is already in the save, not only on screen.
            Assert.Equal(55, Play.Save.CurrentSaveData.Stats[(int)EStatusType.Aka]);

            // The next answer opens day 2 with Mita's banner and a CG. The CG button replaces the
            // answer buttons, and mitaEvent records the first CG as "0001".
            string cg = play.Run("wait 3", "tap Answer1Button", "wait 4");
            Assert.Contains("DaysText: Day 2", cg);
            Assert.Contains("BannerName: Mita", cg);
            Assert.True(GameObject.Find("CgButton"));
            Assert.False(GameObject.Find("Answer1Button"));
            Assert.Equal("0001", Play.Save.CurrentSaveData.mitaEvent);

            Assert.Contains("Question: Can I borrow your notes tomorrow too?", play.Next());
            // The heart indicator is absent until the following answer. That answer makes Mita the
            // person of interest and sets the Interest flag to 1.
            Assert.False(GameObject.Find("HeartIndicator"));
            Assert.Contains("[anim] HeartIndicator: heartStatus", play.Next(1));
            Assert.Equal("Mita", Play.Save.GetPersonInterest());
            Assert.Equal(1, Play.Save.CurrentSaveData.GetFlagValueByName("Interest"));
        }
    }

    [Theory]
    [InlineData(2, 2, 0, "BannerName: Mita", "I saved you a seat. Read with me again?")]
    [InlineData(2, 0, 0, "BannerName: Kanca", "No crush yet, bro? Let's grab snacks.")]
    [InlineData(3, 2, 2, "BannerName: Mita", "Let's walk around the festival together, Budi.")]
    [InlineData(3, 2, 1, "DaysText: Day 2", "Nobody asked you to the festival. You eat grilled corn alone.")]
    public void ABranchOrAFailedRequirementPicksTheEventTheRulesPick(int semester, int mita, int interest, string shown, string question)
    {
        using (var play = new Play())
        {
            // Each case seeds the Mita and Interest_Mita flags, and one Next resolves the
            // semester's next event. In semester 2 the Mita flag picks the branch. In semester 3,
            // Interest_Mita 1 fails the requirement, so the fallback event runs and shows a plain
            // day line instead of Mita's banner.
            play.ResumeAt(semester, "1.100000", d => { Play.Flags(d, "Mita", mita); Play.Flags(d, "Interest_Mita", interest); });
            string next = play.Next();
            Assert.Contains(shown, next);
            Assert.Contains("Question: " + question, next);
            // The passing semester-3 case also checks that Mita's body texture is on the first
            // character slot.
            if (semester == 3 && interest == 2)
                Assert.Equal("MITA_BODY", GameController.Instance._chara[0].material.mainTexture.name);
        }
    }

    [Fact]
    public void ARandomBlockPlaysEachOfItsEventsOnce()
    {
        using (var play = new Play())
        {
            play.ResumeAt(1, "3.100000", d => Play.Flags(d, "Mita", 1));
            string[] block = { "Surprise maths quiz!", "Welcome to orientation week at SMA 1. Study hard!", "A shiny new phone is on sale. Buy it?" };
            // Starting at 3.100000 with the Mita flag at 1, four answers play the three block
            // events in some order, then a normal day.
            string played = play.Next(1) + play.Next(2) + play.Next(2) + play.Next(2);
            // Each dump line is checked separately, so Assert.Single fails if a block question
            // repeats or never appears.
            Assert.All(block, q => Assert.Single(played.Split('\n'), l => l == "Question: " + q));
            Assert.EndsWith("Question: A normal day of lessons. The new timetable takes some getting used to.", played.Split('\n').Last(l => l.StartsWith("Question: ")));
        }
    }

    [Fact]
    public void AFreshSemestersRandomBlockOutlivesAQuitBeforeItsFirstAnswer()
    {
        using (var play = new Play())
        {
            // Clearing the current event and the cleared ids makes the resumed semester pick its
            // random block's first event afresh. That pick must be saved before any answer.
            play.ResumeAt(4, "1.100000", d => { d.CurrentEventID = ""; d.ClearedEventIds.Clear(); });
            string first = Play.Save.CurrentSaveData.CurrentEventID;
            play.Restart();
            play.ToMenu();
            play.Run("tap ContinueButton", "wait 2", "tap ContinueGameButton", "wait 5");
            // After restarting and continuing, the event is the same one, so the pick survived the
            // quit.
            Assert.Equal(first, Play.Save.CurrentSaveData.CurrentEventID);
            // The query is lazy. Next runs only when ToList enumerates it below, twice, collecting
            // the event id after each step.
            var played = Enumerable.Range(0, 2).Select(i => { play.Next(); return Play.Save.CurrentSaveData.CurrentEventID; });
            // Whichever of 1.100000 and 2.100000 came first, the other must follow within two
            // steps.
            Assert.Contains(first == "1.100000" ? "2.100000" : "1.100000", played.ToList());
        }
    }

    [Fact]
    public void ACharacterShowsAgainAfterAnEventWithoutOne()
    {
        using (var play = new Play(2))
        {
            // The next event from 2.100000 in semester 3 shows no character and clears the first
            // slot's texture. The event after it must put MITA_BODY back.
            play.ResumeAt(3, "2.100000", d => { Play.Flags(d, "Mita", 2); Play.Flags(d, "Interest_Mita", 2); });
            play.Next();
            Assert.Null(GameController.Instance._chara[0].material.mainTexture);
            play.Next(2);
            Assert.Equal("MITA_BODY", GameController.Instance._chara[0].material.mainTexture?.name);
        }
    }

    [Fact]
    public void AnEventsAchievementKeyReadsItsIdWhateverTheDevicesCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so reading an id like "3.100000" with the current
        // culture would give another number. The event awarding ACHIEVEMENT_ID_MOS must still
        // fire.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (var play = new Play())
            {
                play.ResumeAt(1, "3.100000", d => Play.Flags(d, "Mita", 1));
                Assert.Contains("[play games] achievement ACHIEVEMENT_ID_MOS 100%", play.Next(1) + play.Next(2) + play.Next(2));
            }
        }
        finally
        {
            // Restored so that later tests run under the original culture.
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Semester 1 from a new game, by first answers but declining the phone, or by second answers:
    /// the answer on day 52 opens the exam alert, and the one on day 60 plays the exam.
    /// </summary>
    [Theory]
    [InlineData("English", 1, 1, "Day", "AlertUjianText: Warning\\nExam will be held")]
    [InlineData("Indonesia", 2, 2, "Hari", "AlertUjianText: Peringatan\\nUjian akan diadakan")]
    public void SemesterOneRunsItsSixtyDaysToTheExam(string language, int gender, int answer, string day, string alert)
    {
        using (var play = new Play())
        {
            play.NewGame(language, gender);
            string played = "";
            // The 100-step cap ends the loop if the semester never advances. Event 6.100000, the
            // phone, is always answered with 2, which declines it.
            for (int i = 0; i < 100 && Play.Save.CurrentSaveData.Semester == 1; i++)
            {
                int today = Play.Save.CurrentSaveData.Day;
                string shown = play.Next(Play.Event().EventID == "6.100000" ? 2 : answer);
                // Comparing two booleans requires the alert on day 52 and forbids it on every
                // other day.
                Assert.Equal(today == 52, shown.Contains(alert));
                // The alert must be closed before play can go on.
                if (today == 52) play.Run("tap AlertUjianCloseButton");
                played += shown;
            }
            // The day-60 answer starts the exam animation, and five seconds later semester 2
            // begins with no game over.
            Assert.Contains("DaysText: " + day + " 60", played);
            Assert.Contains("[anim] NextSemesterAnim: Base.ujianStart", played);
            Assert.Contains("SemesterText: Semester 2", play.Run("wait 5"));
            Assert.Equal(0, Play.Save.CurrentSaveData.GameOverState);
        }
    }

    [Theory]
    [InlineData("English", 80, "ExamText: EXAM IS COMMENCING...", "Question: Semester 2 begins. The trees at SMA 1 are blooming.")]
    [InlineData("Indonesia", 80, "ExamText: UJIAN SEDANG DILAKSANAKAN...", "SemesterText: Semester 2")]
    [InlineData("English", 50, "ExamText: EXAM IS COMMENCING...", "GameOverText: You failed the exam and must repeat the year.")]
    [InlineData("English", 50, "ExamText: EXAM IS COMMENCING...", "GameOverText: You failed the exam and must repeat the year.", 6)]
    public void TheSemestersEndPlaysTheExam(string language, int aka, string exam, string after, int semester = 1)
    {
        using (var play = new Play())
        {
            // Semester 1 is seeded at its day-60 event 60.100000, and later semesters at 4.100000,
            // both with day 60 and the given academic value.
            play.ResumeAt(semester, semester == 1 ? "60.100000" : "4.100000", d => { d.Day = 60; d.Stats[(int)EStatusType.Aka] = aka; }, language);
            string shown = play.Next();
            Assert.Contains("[anim] NextSemesterAnim: Base.ujianStart", shown);
            Assert.Contains(exam, shown);
            Assert.Contains(after, shown + play.Run("wait 5"));
            // Academic 80 passes and 50 fails, on either side of 75. A failure keeps
            // NextSemesterAnim on screen and records TINGGAL_KELAS, while a pass leaves
            // GameOverState at 0. In both cases countEndGame stays 0.
            Assert.Equal(aka < 75, (bool)GameObject.Find("NextSemesterAnim"));
            Assert.Equal(aka >= 75 ? 0 : (int)GAME_OVER.TINGGAL_KELAS, Play.Save.CurrentSaveData.GameOverState);
            Assert.Equal(0, Play.Save.CurrentSaveData.countEndGame);
        }
    }

    [Fact]
    public void AStatOutOfRangeEndsTheGameAndMainMenuClearsTheName()
    {
        using (var play = new Play())
        {
            play.ResumeAt(1, "6.100000");
            // Answer 1 at 6.100000 takes money out of range. The device vibrates, the game-over
            // text and achievement show, and GameOverState becomes MIN_MON.
            string over = play.Next(1);
            Assert.Contains("[device] vibrate", over);
            Assert.Contains("GameOverText: Your money ran out and you had to leave school.", over);
            Assert.Contains("[play games] achievement ACHIEVEMENT_ID_DOMPET_LALAT 100%", over);
            Assert.Equal((int)GAME_OVER.MIN_MON, Play.Save.CurrentSaveData.GameOverState);
            Assert.Contains("[share] Download", play.Run("tap GameOverShareButton"));
            play.Run("tap GameOverMainMenuButton", "wait 4");
            // Leaving a game over for the main menu clears the name, which the pause route keeps.
            // After four seconds either the new-game button or the scrolling background may be
            // showing.
            Assert.Equal("", Play.Save.CurrentSaveData.Name);
            Assert.True(GameObject.Find("NewGameButton") || GameObject.Find("BgScroll"));
        }
    }

    [Fact]
    public void RetryAfterAGameOverStartsANewGame()
    {
        using (var play = new Play())
        {
            play.ResumeAt(1, "6.100000");
            play.Next(1);
            // Retry goes to registration with GameOverState reset and money back at its starting
            // 50.
            Assert.Contains("RegisterTitle: Registration", play.Run("tap RetryButton", "wait 2"));
            Assert.Equal(0, Play.Save.CurrentSaveData.GameOverState);
            Assert.Equal(50, Play.Save.CurrentSaveData.Stats[(int)EStatusType.Mon]);
        }
    }

    /// <summary>An HTTP proxy on this machine that answers every request with 200.</summary>
    static TcpListener Proxy()
    {
        // Port 0 lets the system choose a free loopback port, which callers read from
        // LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // A background thread does not keep the process alive, and it serves one connection at a
        // time.
        new Thread(() =>
        {
            // Stop() on the listener makes AcceptTcpClient throw SocketException, which ends the
            // loop and the thread.
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        var request = new StringBuilder();
                        var buffer = new byte[4096];
                        while (!request.ToString().Contains("\r\n\r\n")) request.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                        // A fixed 200 with a two-byte body and Connection: close. The using block
                        // then closes the socket.
                        byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        stream.Write(response, 0, response.Length);
                    }
            }
            catch (SocketException) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    [Fact]
    public void ASecondChanceOfflineSaysSo()
    {
        using (var play = new Play())
        {
            // Both proxy variables point at port 1 on loopback, so the game's connectivity check
            // fails. The panel then shows the offline message and no ad button.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:1");
            try
            {
                play.ResumeAt(1, "6.100000");
                play.Next(1);
                Assert.Contains("AdsText: You're disconnected.. please connect to internet and try again", play.Run("tap SecondChanceButton", "wait 1"));
                Assert.False(GameObject.Find("WatchAdButton"));
            }
            finally
            {
                // Cleared in finally so later tests are not routed to that port.
                Environment.SetEnvironmentVariable("http_proxy", null);
                Environment.SetEnvironmentVariable("https_proxy", null);
            }
        }
    }

    [Fact]
    public void ASecondChanceByAdGoesOnAndTheSecondOnTheSameDayIsAnUnpaidPurchase()
    {
        using (var play = new Play())
        {
            TcpListener proxy = Proxy();
            // Only http_proxy is set, to the local proxy, so the check gets a 200 and the ad is
            // offered.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
            try
            {
                play.ResumeAt(1, "6.100000");
                play.Next(1);
                Assert.Contains("AdsText: Limited chance! you're being sponsored to join a remidial class\\nby watching video Ads", play.Run("tap SecondChanceButton", "wait 1"));
                // Watching the ad resumes play at the phone question with all five stats back at
                // the new-game values and the game-over panel gone.
                string resumed = play.Run("tap WatchAdButton", "wait 4");
                Assert.Contains("[ads] video ad shown: rewardedVideo", resumed);
                Assert.Contains("Question: A shiny new phone is on sale. Buy it?", play.Run("show"));
                Assert.Equal(new[] { 75, 50, 50, 50, 50 }, Play.Save.CurrentSaveData.Stats);
                Assert.Equal(0, Play.Save.CurrentSaveData.GameOverState);
                Assert.False(GameObject.Find("GameOverPanel"));

                // A second money game over on the same day offers the store instead of the ad. A
                // declined purchase leaves the game over in place with money at 0.
                play.Next(1);
                Assert.Contains("IAPText: Second chance", play.Run("tap SecondChanceButton"));
                Assert.Contains("[store] purchase of second_chance: declined", play.Run("tap BuyButton", "wait 1"));
                Assert.Equal((int)GAME_OVER.MIN_MON, Play.Save.CurrentSaveData.GameOverState);
                Assert.Equal(0, Play.Save.CurrentSaveData.Stats[(int)EStatusType.Mon]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", null);
                proxy.Stop();
            }
        }
    }

    [Fact]
    public void ASecondChanceBoughtWhenTheStoreSaysPaidGoesOn()
    {
        using (var play = new Play())
        {
            // Setting lastOpenAds to today's short date makes the game offer the store straight
            // away, as on a second failure that day.
            play.ResumeAt(1, "6.100000", d => d.lastOpenAds = DateTime.Now.ToShortDateString());
            play.Next(1);
            // This static flag makes UnityPurchasing report the purchase as paid. It is reset in
            // finally so other tests keep getting declined purchases.
            UnityEngine.Purchasing.UnityPurchasing.StandInAnswersPaid = true;
            try
            {
                play.Run("tap SecondChanceButton");
                Assert.Contains("[store] purchase of second_chance: paid", play.Run("tap BuyButton", "wait 4"));
                Assert.Equal(new[] { 75, 50, 50, 50, 50 }, Play.Save.CurrentSaveData.Stats);
                Assert.Equal(0, Play.Save.CurrentSaveData.GameOverState);
                Assert.False(GameObject.Find("IAPPanel") || GameObject.Find("GameOverPanel"));
            }
            finally
            {
                UnityEngine.Purchasing.UnityPurchasing.StandInAnswersPaid = false;
            }
        }
    }

    [Theory]
    [InlineData(7, "Question: Graduation day. Someone is waiting for you.", "WinText: You graduated together with Mita.")]
    [InlineData(0, "Question: We graduated, bro! Still single, but free!", "WinText: You graduated on your own.\\nYour school days still count.")]
    public void AfterSemesterSixTheEndingPlaysAndTheGameIsWon(int interest, string ending, string win)
    {
        using (var play = new Play())
        {
            // Semester 6 at 4.100000 with academic 80 passes the last exam. Interest_Mita 7 leads
            // to Mita's ending, and 0 to the ending without a partner.
            play.ResumeAt(6, "4.100000", d =>
            {
                d.Stats[(int)EStatusType.Aka] = 80;
                Play.Flags(d, "Mita", 2);
                Play.Flags(d, "Interest_Mita", interest);
            });
            string shown = play.Next() + play.Run("wait 5");
            Assert.Contains(ending, shown);
            // Four more steps reach the win screen and its matching animation.
            string end = play.Next() + play.Next() + play.Next() + play.Next();
            Assert.Contains(win, end);
            Assert.Contains("[anim] UI_InGameMenu: Base.UI_InGameMenu_win" + (interest == 7 ? "Mita" : "Jomblo"), end);
            // The save written to PlayerPrefs under SaveDataName records GameOverState 10.
            Assert.Contains("\"GameOverState\":10", PlayerPrefs.GetString(SaveDataHelper.SaveDataName));
        }
    }

    [Fact]
    public void OnDay52TheExamAlertOpens()
    {
        using (var play = new Play())
        {
            play.ResumeAt(1, "4.100000", d => d.Day = 52);
            // With day set to 52, the next step opens the alert counting seven days to the exam,
            // and its close button removes the panel.
            Assert.Contains("AlertUjianText: Warning\\nExam will be held\\n7 Days from today", play.Next());
            play.Run("tap AlertUjianCloseButton");
            Assert.False(GameObject.Find("AlertUjianPanel"));
        }
    }

    [Theory]
    [InlineData("RateButton", true, "000")]
    [InlineData("NoRateButton", true, "000")]
    [InlineData("LaterRateButton", false, "today")]
    public void OnTheSecondOpenTheRateAlertShows(string button, bool rateDone, string lastOpenRate)
    {
        using (var play = new Play())
        {
            // countOpen 1 makes this resume count as the second open, so the rate prompt appears
            // in ResumeAt's output.
            Assert.Contains("RateTitle: Rate us", play.ResumeAt(1, "4.100000", d => d.countOpen = 1));
            string tapped = play.Run("tap " + button);
            // Only RateButton opens the store listing.
            Assert.Equal(button == "RateButton", tapped.Contains("[device] open URL market://details?id="));
            Assert.False(GameObject.Find("RatePanel"));
            // Reloading proves the choice was saved. Rating or refusing sets rateDone and
            // lastOpenRate "000", while Later leaves rateDone false and stamps today's short date.
            Play.Save.Load();
            Assert.Equal(rateDone, Play.Save.CurrentSaveData.rateDone);
            Assert.Equal(lastOpenRate == "today" ? DateTime.Now.ToShortDateString() : lastOpenRate, Play.Save.CurrentSaveData.lastOpenRate);
        }
    }
}
