using Selbetia.Data;
using Selbetia.UI;
using Selbetia.UI.Status;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The speakers the scripts name; an unknown name gets the last banner.</summary>
    static readonly string[] speakers = { "Self", "Mita", "Rika", "Agnes", "Lena", "Sohib", "Kanca", "Kepsek", "Guru" };

    static readonly GameOverData[] gameOverTexts =
    {
        Over(GAME_OVER.MIN_MOD, "Semangatmu habis. Kamu menyerah pada hidup sekolah.", "Your spirit ran out. You gave up on school life."),
        Over(GAME_OVER.MAX_MOD, "Terlalu bersemangat, kamu kelelahan.", "Too fired up, you burned out."),
        Over(GAME_OVER.MIN_KES, "Kamu jatuh sakit dan tidak bisa sekolah lagi.", "You fell ill and could not go to school."),
        Over(GAME_OVER.MAX_KES, "Kamu direkrut klub atlet dan pindah sekolah.", "An athletics club scouted you away from school."),
        Over(GAME_OVER.MIN_MON, "Uangmu habis, kamu harus berhenti sekolah.", "Your money ran out and you had to leave school."),
        Over(GAME_OVER.MAX_MON, "Kamu terlalu kaya dan pindah ke luar negeri.", "You got so rich that you moved abroad."),
        Over(GAME_OVER.MIN_SOC, "Tak ada lagi yang mengenalmu di sekolah.", "Nobody at school knew you anymore."),
        Over(GAME_OVER.MAX_SOC, "Terlalu sibuk bergaul, kamu lupa sekolah.", "Too busy with friends, you forgot about school."),
        Over(GAME_OVER.LOW_AKA, "Nilaimu terlalu rendah. Kamu dikeluarkan.", "Your grades fell too low. You were expelled."),
        Over(GAME_OVER.TINGGAL_KELAS, "Kamu gagal ujian dan tinggal kelas.", "You failed the exam and must repeat the year."),
    };

    static readonly WinData[] winTexts =
    {
        Win(WinType.Jomblo, "Kamu lulus sendirian.\\nMasa SMA-mu tetap berharga.", "You graduated on your own.\\nYour school days still count."),
        Win(WinType.Mita, "Kamu lulus bersama Mita.", "You graduated together with Mita."),
        Win(WinType.Rika, "Kamu lulus bersama Rika.", "You graduated together with Rika."),
        Win(WinType.Agnes, "Kamu lulus bersama Agnes.", "You graduated together with Agnes."),
        Win(WinType.Lena, "Kamu lulus bersama Lena.", "You graduated together with Lena."),
    };

    static GameOverData Over(GAME_OVER condition, string text, string engText)
    {
        return new GameOverData { Condition = condition, ImageName = "GAMEOVER_" + condition, Text = text, engText = engText };
    }

    static WinData Win(WinType condition, string text, string engText)
    {
        return new WinData { Condition = condition, ImageName = "WIN_" + condition, Text = text, engText = engText };
    }

    static void InGameMenu()
    {
        GameObject root = Obj("UI_InGameMenu", null, false);
        InGameMenuController menu = Add<InGameMenuController>(root);
        Animator animator = Add<Animator>(root);
        AnimatorReference animations = Add<AnimatorReference>(root);

        GameObject hud = Obj("HUD", root);
        GameObject stat = Obj("StatusPanel", hud);
        Set(menu, "_panelStat", stat);
        StatusBarController bars = Add<StatusBarController>(stat);
        bars.igmp = menu;
        Set(bars, "_bars", Bars(stat));
        Set(menu, "_barController", bars);
        string[] tips = { "TipMoodButton", "TipMoneyButton", "TipHealthButton", "TipAcademicButton", "TipSocialButton" };
        for (int i = 0; i < tips.Length; i++)
        {
            int index = i;
            Btn(stat, tips[i], () => menu.openToolTip(index));
        }
        menu.heartIndicatorInterest = Img(hud, "HeartIndicator", false);
        menu.heartAnimator = Add<Animator>(menu.heartIndicatorInterest.gameObject);
        menu.daysText = Label(hud, "DaysText");
        menu.semesterText = Label(hud, "SemesterText");

        menu.dialogPanel = Obj("DialogPanel", hud);
        GameObject banner = Obj("NameBanner", menu.dialogPanel);
        Add<Image>(banner);
        var table = ScriptableObject.CreateInstance<NameBannerTable>();
        table.Data = System.Array.ConvertAll(speakers, s => new NameBannerData { Name = s, BannerBG = Art("BANNER_" + s.ToUpper()) });
        Add<NameBanner>(banner).BannerData = table;
        Tmp(banner, "BannerName");
        menu.NameBanner = banner.GetComponent<NameBanner>();
        menu.question = Tmp(menu.dialogPanel, "Question");
        menu.answer1 = Label(Btn(menu.dialogPanel, "Answer1Button", () => menu.Answer(0)).gameObject, "Answer1");
        menu.answer2 = Label(Btn(menu.dialogPanel, "Answer2Button", () => menu.Answer(1)).gameObject, "Answer2");
        menu.textButton = Btn(menu.dialogPanel, "TextButton", () => menu.Answer(0), false);
        menu.CgButton = Btn(menu.dialogPanel, "CgButton", () => menu.Answer(0), false);

        menu.cgDialogPanel = Obj("CgDialogPanel", hud, false);
        menu.cgDialog = Label(menu.cgDialogPanel, "CgDialog");
        Btn(menu.cgDialogPanel, "CgDialogButton", menu.NextCG);
        Btn(hud, "PauseButton", () => animations.Play("Base.UI_InGameMenu_Pause"));
        menu.heartParticle = Add<ParticleSystem>(Obj("HeartParticle", hud, false));
        menu.lenaParticle = Add<ParticleSystem>(Obj("LenaParticle", hud, false));
        menu.imgBlockerToolTip = Btn(hud, "ToolTipBlocker", menu.closeToolTip, false).gameObject;
        GameObject tip = Obj("ToolTip", hud, false);
        menu.imgToolTip = (RectTransform)tip.transform;
        menu.txtToolTip = Label(tip, "ToolTipText");

        CheatController cheat = Add<CheatController>(Obj("CheatPanel", hud));
        Btn(cheat.gameObject, "CheatResetButton", cheat.ResetStats);
        Btn(cheat.gameObject, "CheatLowButton", cheat.lowStats);
        Btn(cheat.gameObject, "CheatHighButton", cheat.hiStats);

        GameObject pause = Obj("PausePanel", root, false);
        Btn(pause, "ResumeButton", () => animations.Play("Base.UI_InGameMenu_Default"));
        Btn(pause, "SoundOnButton", menu.soundOn);
        Btn(pause, "SoundOffButton", menu.soundOff);
        menu.checkSoundOnImg = Img(pause, "SoundOnCheck");
        menu.checkSoundOffImg = Img(pause, "SoundOffCheck");
        menu.checkImg = Arts("unchecked", "checked");
        Btn(pause, "PauseMainMenuButton", menu.MainMenu);
        Btn(pause, "PauseShareButton", menu.share);
        Btn(pause, "WebButton", () => menu.openWeb("https://play.google.com/store"));

        GameObject over = Obj("GameOverPanel", root, false);
        GameOverController result = Add<GameOverController>(over);
        Set(result, "_gameOverDatas", gameOverTexts);
        Set(result, "_gamewinDatas", winTexts);
        Set(result, "_gameOverText", Tmp(over, "GameOverTitle"));
        Set(result, "_resultImage", Img(over, "GameOverImage"));
        Set(result, "_resultText", Tmp(over, "GameOverText"));
        Set(result, "_gameoverfaderImage", Img(over, "GameOverFader"));
        Set(result, "_gameOverAtlas", new SpriteAtlas(System.Array.ConvertAll(gameOverTexts, d => Art(d.ImageName))));
        result.txtBtnRetry = Tmp(Btn(over, "RetryButton", menu.Retry).gameObject, "RetryLabel");
        result.txtBtn2ndChance = Tmp(Btn(over, "SecondChanceButton", menu.secondChance).gameObject, "SecondChanceLabel");
        result.txtMainMenu = Tmp(Btn(over, "GameOverMainMenuButton", menu.disableContinueToMainMenu).gameObject, "MainMenuLabel");
        result.txtShare = Tmp(Btn(over, "GameOverShareButton", menu.shareGameOver).gameObject, "ShareLabel");
        Set(menu, "_gameOverController", result);

        GameObject win = Obj("WinPanel", root, false);
        Set(result, "winText", Tmp(win, "WinText"));
        Btn(win, "WinMainMenuButton", menu.MainMenu);
        Btn(win, "WinShareButton", menu.share);

        GameObject next = Obj("NextSemesterAnim", Obj("NextSemesterFrame", Obj("Overlay", root)), false);
        Set(menu, "_nextSemesterAnim", Add<Animator>(next));
        Set(Add<NextSemesterMenuListener>(next), "_controller", menu);
        Add<basicAnimationController>(next).igmc = menu;
        Add<AnimatorDefault>(next).state = "Base.ujianStart";
        GameObject exam = Obj("ExamPanel", next);
        panelExamNNextSemesterController examText = Add<panelExamNNextSemesterController>(exam);
        examText.txtUjianDilaksanakan = Label(exam, "ExamText");
        examText.imgWin = Img(exam, "ExamImage");
        examText.imgWinSprite = Arts("EXAM_ID", "EXAM_EN");

        Tutorial(root, menu);

        GameObject alert = Obj("AlertUjianPanel", root, false);
        Set(menu, "_panelAlertUjian", alert);
        Add<prepareUjianControllerScript>(alert).descText = Tmp(alert, "AlertUjianText");
        Btn(alert, "AlertUjianCloseButton", () => menu.SetPanelAlertUjian(false));

        GameObject rate = Obj("RatePanel", root, false);
        Set(menu, "_panelRate", rate);
        alertBoxController rateBox = Add<alertBoxController>(rate);
        rateBox.imgPlace = Img(rate, "RateImage");
        rateBox.spriteRateUs = Arts("RATE_1", "RATE_2");
        Localized(rate, "RateTitle", "Beri nilai");
        Btn(rate, "RateButton", rateBox.goRate);
        Btn(rate, "NoRateButton", rateBox.noRate);
        Btn(rate, "LaterRateButton", rateBox.laterRate);
        Btn(rate, "RateCloseButton", rateBox.closeButton);

        GameObject ads = Obj("AdsPanel", root, false);
        Set(menu, "_panelAds", ads);
        panelAdsController adsPanel = Add<panelAdsController>(ads);
        adsPanel.txtTitle = Tmp(ads, "AdsTitle");
        adsPanel.txtContent = Tmp(ads, "AdsText");
        adsPanel.btnads = Btn(ads, "WatchAdButton", menu.lanjutRewardedAds);
        adsPanel.btnCancel = Btn(ads, "AdsCancelButton", menu.closePanelAds);
        adsPanel.txtButtonCancel = Tmp(adsPanel.btnCancel.gameObject, "AdsCancelLabel");
        adsPanel.btnRestart = Btn(ads, "AdsRestartButton", adsPanel.restartGame);

        GameObject iap = Obj("IAPPanel", root, false);
        Set(menu, "_panelIAP", iap);
        Localized(iap, "IAPText", "Kesempatan kedua");
        Btn(iap, "BuyButton", menu.lanjutRewardedIAP);
        Btn(iap, "IAPCloseButton", () => menu.setPanelIAP(false));
    }

    static void Tutorial(GameObject root, InGameMenuController menu)
    {
        GameObject panel = Obj("TutorialPanel", root, false);
        Set(menu, "_panelTutorial", panel);
        tutorialController tutorial = Add<tutorialController>(panel);
        tutorial.tutorBG = Img(panel, "TutorBG");
        GameObject panels = Obj("TutorialPanels", panel);
        tutorial.bigPanel = Obj("BigPanel", panels);
        tutorial.txtBig = Label(tutorial.bigPanel, "TutorText");
        tutorial.bigPanel2 = Obj("BigPanel2", panels, false);
        tutorial.txtBig2 = Label(tutorial.bigPanel2, "TutorText2");
        tutorial.smallPanel = Obj("SmallPanel", panels, false);
        tutorial.txtSmall = Label(tutorial.smallPanel, "TutorSmallText");
        tutorial.skipButton = Btn(panels, "SkipButton", tutorial.skipTutorialButton).gameObject;
        tutorial.startButton = Btn(panels, "StartButton", tutorial.nextTutorialButton).gameObject;
        tutorial.nextButton = Btn(panels, "NextButton", tutorial.nextTutorialButton).gameObject;
        tutorial.nextButtonBig = Btn(panels, "NextBigButton", tutorial.nextTutorialButton).gameObject;
        tutorial.repeatButton = Btn(panels, "RepeatButton", tutorial.startTutorialButton).gameObject;
        tutorial.doneButton = Btn(panels, "DoneButton", tutorial.nextTutorialButton).gameObject;
        tutorial.panelDialogBox = menu.dialogPanel;
    }
}
