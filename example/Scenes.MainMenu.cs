using Framework;
using Selbetia.MainMenu;
using Selbetia.UI.Status;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] heroines = { "Mita", "Rika", "Agnes", "Lena" };

    static void MainMenu()
    {
        GameObject root = Obj("UI_MainMenu", null, false);
        MainMenuController menu = Add<MainMenuController>(root);
        Add<Animator>(root);
        Add<BoxCollider2D>(root);
        menu.bgScroll = Obj("BgScroll", root);
        menu.imgLoading = Add<SpriteRenderer>(Obj("ImgLoading", root));
        menu.canvasMain = Obj("CanvasMain", root);

        menu.panelMainMenu = Obj("PanelMainMenu", menu.canvasMain, false);
        GameObject main = menu.panelMainMenu;
        Btn(main, "NewGameButton", menu.NewGame);
        Set(menu, "_continueButton", Btn(main, "ContinueButton", menu.openPanelContinueGame));
        Btn(main, "ExtrasButton", menu.openPanelExtras);
        Btn(main, "SettingButton", menu.openPanelSetting);
        Btn(main, "CreditsButton", menu.openPanelCredits);
        Btn(main, "MoreGamesButton", menu.openPanelMoreGames);
        menu.btnProfile = Btn(main, "ProfileButton", menu.openPanelProfile);
        menu.btnAchievement = Btn(main, "AchievementButton", menu.showAchievement);
        menu.btnAchievement.interactable = false;

        GameObject panels = Obj("Panels", menu.canvasMain);
        menu.panelLanguage = Obj("PanelLanguage", panels, false);
        Add<panelBahasaController>(menu.panelLanguage).txtJudul = Tmp(menu.panelLanguage, "LanguageTitle");
        Btn(menu.panelLanguage, "EnglishButton", () => menu.ChangeLanguage("English"));
        Btn(menu.panelLanguage, "IndonesiaButton", () => menu.ChangeLanguage("Indonesia"));
        Btn(menu.panelLanguage, "LanguageCloseButton", menu.closeChangeLanguage);

        menu.panelNewGame = Obj("PanelNewGame", panels, false);
        Localized(menu.panelNewGame, "NewGameTitle", "Permainan baru");
        Btn(menu.panelNewGame, "NewGameStartButton", menu.NewGame);
        Btn(menu.panelNewGame, "NewGameCloseButton", () => menu.panelNewGame.SetActive(false));

        menu.panelWarningNew = Obj("PanelWarningNew", panels, false);
        Localized(menu.panelWarningNew, "WarningText", "Mulai dari awal?");
        Btn(menu.panelWarningNew, "WarningYesButton", menu.warningNewYes);
        Btn(menu.panelWarningNew, "WarningNoButton", () => menu.panelWarningNew.SetActive(false));

        menu.panelStatus = Obj("PanelStatus", panels, false);
        Set(Add<StatusBarController>(menu.panelStatus), "_bars", Bars(menu.panelStatus));
        Set(menu, "_statusController", Add<StatusMenuController>(menu.panelStatus));
        Btn(menu.panelStatus, "ContinueGameButton", menu.ContinueGame);
        Btn(menu.panelStatus, "StatusBackButton", menu.closePanelContinueGame);

        menu.panelProfile = Obj("PanelProfile", panels, false);
        Localized(menu.panelProfile, "ProfileTitle", "Profil");
        Btn(menu.panelProfile, "SignOutButton", () => gpsController.Instance.SignOut(signedIn => menu.btnAchievement.interactable = signedIn));
        Btn(menu.panelProfile, "ProfileCloseButton", () => menu.panelProfile.SetActive(false));

        menu.panelSetting = Obj("PanelSetting", panels, false);
        Localized(menu.panelSetting, "SettingTitle", "Pengaturan");
        Btn(menu.panelSetting, "LanguageButton", menu.openLanguage);
        Btn(menu.panelSetting, "SettingCloseButton", menu.closePanelSetting);

        menu.panelCredits = Obj("PanelCredits", panels, false);
        Add<Animator>(menu.panelCredits);
        Add<creditsAnimationController>(menu.panelCredits);
        Localized(menu.panelCredits, "CreditsText", "Kredit");
        Btn(menu.panelCredits, "CreditsCloseButton", menu.closePanelCredits);

        menu.panelMoreGames = Obj("PanelMoreGames", panels, false);
        Localized(menu.panelMoreGames, "MoreGamesTitle", "Game lainnya");
        Btn(menu.panelMoreGames, "MoreGamesWebButton", () => menu.openWeb("https://play.google.com/store/apps"));
        Btn(menu.panelMoreGames, "MoreGamesCloseButton", menu.closePanelMoreGames);

        menu.panelClose = Obj("PanelClose", panels, false);
        panelExitController exit = Add<panelExitController>(menu.panelClose);
        exit.mainMenuController = menu;
        exit.txtTitle = Tmp(menu.panelClose, "ExitTitle");
        exit.txtText = Tmp(menu.panelClose, "ExitText");
        exit.txtBtnExit = Tmp(Btn(menu.panelClose, "ExitButton", exit.exitNow).gameObject, "ExitButtonLabel");
        exit.txtBtnCancel = Tmp(Btn(menu.panelClose, "CancelExitButton", menu.closePanelCloseGames).gameObject, "CancelExitButtonLabel");

        menu.panelExtras = Obj("PanelExtras", panels, false);
        Extras(menu.panelExtras);

        menu.faderImage = Img(menu.canvasMain, "Fader", false);
        menu.faderImage.color = new Color(0, 0, 0, 0);
    }

    static void Extras(GameObject panel)
    {
        extrasController extras = Add<extrasController>(panel);
        extras.hal1 = Obj("Hal1", panel);
        extras.btnGalleryOpenPage = Btn(extras.hal1, "GalleryButton", extras.openGallery);
        extras.btnBiodataOpenPage = Btn(extras.hal1, "BiodataButton", extras.openBiodata);
        Btn(extras.hal1, "ExtrasCloseButton", extras.closeExtras);

        extras.halGallery = Obj("HalGallery", panel, false);
        extras.halBiodata = Obj("HalBiodata", panel, false);
        extras.btnGallery = new Button[4];
        extras.btnBiodata = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            int heroine = i;
            extras.btnGallery[i] = Btn(extras.halGallery, "Gallery" + heroines[i] + "Button", () => extras.openGallery(heroine));
            extras.btnBiodata[i] = Btn(extras.halBiodata, "Biodata" + heroines[i] + "Button", () => extras.openBio(heroine));
        }
        Btn(extras.halGallery, "GalleryBackButton", extras.openExtras);
        Btn(extras.halBiodata, "BiodataBackButton", extras.openExtras);
        extras.btnGalleryOn = Arts("GALLERY_MITA_ON", "GALLERY_RIKA_ON", "GALLERY_AGNES_ON", "GALLERY_LENA_ON");
        extras.btnGalleryOff = Arts("GALLERY_MITA_OFF", "GALLERY_RIKA_OFF", "GALLERY_AGNES_OFF", "GALLERY_LENA_OFF");
        extras.btnBiodataOn = Arts("BIO_MITA_ON", "BIO_RIKA_ON", "BIO_AGNES_ON", "BIO_LENA_ON");
        extras.btnBiodataOff = Arts("BIO_MITA_OFF", "BIO_RIKA_OFF", "BIO_AGNES_OFF", "BIO_LENA_OFF");

        extras.halGalleryDetail = Obj("HalGalleryDetail", panel, false);
        extras.cgThumbnail = new Image[4];
        extras.cgThumbnailButton = new Button[4];
        for (int c = 0; c < 4; c++)
        {
            int slot = c;
            extras.cgThumbnailButton[c] = Btn(extras.halGalleryDetail, "Thumb" + c + "Button", () => extras.openCG(slot));
            extras.cgThumbnail[c] = extras.cgThumbnailButton[c].GetComponent<Image>();
        }
        Btn(extras.halGalleryDetail, "GalleryDetailBackButton", extras.openGallery);
        extras.cgThumbnailImg = new Sprite[16];
        for (int i = 0; i < 16; i++) extras.cgThumbnailImg[i] = Art(heroines[i / 4] + "_" + (i % 4 + 1));
        extras.cgThumbnailImgBlank = Art("blank");

        extras.halBiodataDetail = Obj("HalBiodataDetail", panel, false);
        extras.imgBiodataBody = Img(extras.halBiodataDetail, "BiodataBody");
        extras.chibiBiodata = new GameObject[4];
        for (int i = 0; i < 4; i++) Add<Animator>(extras.chibiBiodata[i] = Obj("Chibi" + heroines[i], extras.halBiodataDetail, false));
        extras.charBiodata = Arts("BIO_MITA", "BIO_RIKA", "BIO_AGNES", "BIO_LENA");
        GameObject content = Obj("BiodataContent", extras.halBiodataDetail);
        extras.contentBiodata = (RectTransform)content.transform;
        extras.txtName = Tmp(content, "BiodataName");
        extras.txtDesc = Tmp(content, "BiodataText");
        Btn(extras.halBiodataDetail, "BiodataDetailBackButton", extras.openBiodata);

        extras.tapToContinue = Obj("TapToContinue", panel, false);
        Localized(extras.tapToContinue, "TapToContinueText", "Ketuk untuk lanjut");
        GameObject viewer = Obj("CgViewer", panel, false);
        cgextrascontroller cg = Add<cgextrascontroller>(viewer);
        cg.anim = Add<Animator>(viewer);
        Add<BoxCollider2D>(viewer);
        cg.ec = extras;
        cg.tapToContinue = extras.tapToContinue;
        cg.cg = new[] { Obj("CgImage0", viewer), Obj("CgImage1", viewer) };
        cg.confettiLena = Obj("ConfettiLena", viewer, false);
        Btn(viewer, "CgCloseButton", cg.closeCG);
        extras.cgextras = cg;
    }
}
