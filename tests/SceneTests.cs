/*
 * Tests the scene pipeline on the RootController beside GameController. SceneLoader loads scenes
 * hidden into a fixed number of slots, then activates and unloads them. SceneBuilder turns a
 * script into background, character or story CG scenes and swaps between them. None of this
 * finishes until the host advances frames, so each request is followed by Frames or play.Run
 * before asserting. Results are checked in both the loader's own state and Unity's SceneManager.
 * SetAnswer and the in-game menu are also tested for how answers pick the next event and update
 * the save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>SceneLoader, SceneBuilder and the story CGs, on the boot object's RootController.</summary>
public class SceneTests
{
    /// <summary>
    /// Read on every use, so it always comes from the current GameController.Instance.
    /// </summary>
    static RootController Root => GameController.Instance.GetComponent<RootController>();

    /// <summary>
    /// A finished load leaves the first root object inactive. So a scene counts as shown only when
    /// it is valid and that object is active.
    /// </summary>
    static bool Shown(string scene)
    {
        Scene s = SceneManager.GetSceneByName(scene);
        return s.IsValid() && s.GetRootGameObjects()[0].activeSelf;
    }

    static void Frames(Play play, int count)
    {
        for (int i = 0; i < count; i++) play.Host.Frame();
    }

    [Fact]
    public void ALoadEndsHiddenActivatingShowsItAndUnloadingFreesTheSlot()
    {
        using (var play = new Play())
        {
            SceneLoader loader = Root.sceneLoader;
            // BG_None leaves nothing in Loading. BG_Kelas, asked for twice, stays Loading until
            // frames run, then loads hidden.
            loader.LoadScene("BG_None");
            Assert.False(loader.IsAnySceneInState(SceneState.Loading));
            loader.LoadScene("BG_Kelas");
            loader.LoadScene("BG_Kelas");
            Assert.True(loader.IsAnySceneInState(SceneState.Loading));
            Frames(play, 2);
            Assert.True(loader.IsSceneLoaded("BG_Kelas"));
            Assert.True(loader.IsAnySceneInState(SceneState.Loaded));
            Assert.False(Shown("BG_Kelas"));

            loader.ActivateScene("BG_Kelas");
            Frames(play, 1);
            Assert.True(loader.IsAnySceneInState(SceneState.Active));
            Assert.True(Shown("BG_Kelas"));

            // A second unload while the first is under way still ends with the slot free and
            // nothing left Unloading.
            loader.UnloadScene("BG_Kelas");
            Frames(play, 1);
            loader.UnloadScene("BG_Kelas");
            Frames(play, 3);
            Assert.False(loader.IsSceneLoaded("BG_Kelas"));
            Assert.False(SceneManager.GetSceneByName("BG_Kelas").IsValid());
            Assert.False(loader.IsAnySceneInState(SceneState.Unloading));
        }
    }

    /// <summary>
    /// Eleven loads against the loader's slots: the first ten load, and Char_Sohib is never opened,
    /// even after frames.
    /// </summary>
    [Fact]
    public void ALoadWithNoFreeSlotIsDropped()
    {
        using (var play = new Play())
        {
            string[] scenes = { "BG_Kelas", "BG_Perpustakaan", "BG_Lapangan", "BG_Kantin", "BG_Taman", "BG_Rumah", "Char_Mita", "Char_Rika", "Char_Agnes", "Char_Lena", "Char_Sohib" };
            foreach (string scene in scenes) Root.sceneLoader.LoadScene(scene);
            Frames(play, 2);
            Assert.All(scenes.Take(10), s => Assert.True(Root.sceneLoader.IsSceneLoaded(s)));
            Assert.False(Root.sceneLoader.IsSceneLoaded("Char_Sohib"));
            Assert.False(SceneManager.GetSceneByName("Char_Sohib").IsValid());
        }
    }

    [Fact]
    public void AScriptBuildsItsBackgroundAndCharacterScenes()
    {
        using (var play = new Play())
        {
            SceneBuilder builder = Root.sceneBuilder;
            // Scene/Start is not a story CG, so BuildScene loads its background and character.
            // ActivateCurrentScene then shows both.
            builder.LoadScript("Scene/Start");
            Assert.False(builder.IsStoryCG());
            builder.BuildScene();
            Frames(play, 2);
            Assert.True(builder.IsCurrentSceneLoaded());
            builder.ActivateCurrentScene();
            Frames(play, 1);
            Assert.True(Shown("BG_Kelas") && Shown("Char_Mita"));

            // Marking the current scene first lets SwitchToCurrentScene show the new pair and
            // remove BG_Kelas within three frames.
            builder.MarkUnloadCurrentScene();
            builder.LoadScript("Scene/Random-1-1");
            builder.BuildScene();
            Frames(play, 2);
            builder.SwitchToCurrentScene();
            Frames(play, 3);
            Assert.True(Shown("BG_Kantin") && Shown("Char_Sohib"));
            Assert.False(SceneManager.GetSceneByName("BG_Kelas").IsValid());
        }
    }

    [Fact]
    public void AStoryCGStepsThroughItsScenesThenLoadsTheNextScript()
    {
        using (var play = new Play())
        {
            SceneBuilder builder = Root.sceneBuilder;
            // ActivateStoryCG takes the script to load once the CG ends. The first NextCG sets up
            // CG_Date_1 for BuildScene.
            builder.LoadScript("Scene/Branch-1-1");
            Assert.True(builder.IsStoryCG());
            builder.ActivateStoryCG("Scene/Start");
            builder.NextCG();
            builder.BuildScene();
            Frames(play, 2);
            builder.ActivateCurrentScene();
            Frames(play, 1);
            Assert.True(Shown("CG_Date_1"));
            // The second NextCG gives index 1. The third loads Scene/Start and leaves story CG
            // mode, so this CG has two scenes.
            builder.NextCG();
            Assert.Equal(1, builder.indexStoryCG);
            builder.NextCG();
            Assert.Equal("Scene/Start", builder.sceneScript.GameEventID);
            Assert.False(builder.IsStoryCG());
        }
    }

    [Fact]
    public void SetAnswerTurnsBranchAndRandomIds()
    {
        using (var play = new Play())
        {
            SceneBuilder builder = Root.sceneBuilder;
            // SetAnswer reads and writes the save, so its info is reset first.
            Play.Save.DefaultInfo();
            builder.LoadScript("Scene/Start");
            // Answer 0 on Scene/Start leads to Branch-1-2 with 2 Aka, and a repeated call returns
            // the same result.
            Assert.Equal("Scene/Branch-1-2", builder.SetAnswer(0, 2).NextEventID);
            Assert.Equal(2, builder.SetAnswer(0, 2).AKA);

            builder.LoadScript("Scene/Start");
            // Answer 1 picks one of two random scripts and sets RandomCount to 2.
            string first = builder.SetAnswer(1, 0).NextEventID;
            Assert.Contains(first, new[] { "Scene/Random-1-1", "Scene/Random-1-2" });
            Assert.Equal(2, Play.Save.CurrentSaveData.RandomCount);

            builder.LoadScript(first);
            // The second random event goes to the other script, and CompletedEvent is still 0 at
            // that point.
            string second = builder.SetAnswer(0, 0).NextEventID;
            Assert.Equal(first.EndsWith("1") ? "Scene/Random-1-2" : "Scene/Random-1-1", second);
            Assert.Equal(0, Play.Save.CurrentSaveData.CompletedEvent);

            builder.LoadScript(second);
            // Answering the last random event returns to Scene/Start and sets RandomCount back to
            // 0.
            Assert.Equal("Scene/Start", builder.SetAnswer(0, 0).NextEventID);
            Assert.Equal(0, Play.Save.CurrentSaveData.RandomCount);
        }
    }

    [Fact]
    public void TheInGameMenuChecksBranchesAndStepsStoryCGsThroughTheRootController()
    {
        using (var play = new Play())
        {
            // Resumes a save so that an InGameMenuController exists to be found.
            play.ResumeAt(2, "1.100000");
            var menu = Object.FindObjectOfType<InGameMenuController>();
            SceneBuilder builder = Root.sceneBuilder;
            builder.LoadScript("Scene/Start");
            // BranchCheck gives 1 for Scene/Start and 0 for the story CG script. TriggerStoryCG(0)
            // is true only for the story CG script, and option 1 there is false.
            Assert.Equal(1, menu.BranchCheck());
            Assert.False(menu.TriggerStoryCG(0));
            builder.LoadScript("Scene/Branch-1-1");
            Assert.Equal(0, menu.BranchCheck());
            Assert.True(menu.TriggerStoryCG(0));
            Assert.False(menu.TriggerStoryCG(1));

            builder.ActivateStoryCG("Scene/Start");
            builder.NextCG();
            builder.BuildScene();
            play.Run("wait 0.1");
            builder.SwitchToCurrentScene();
            // Stepping through the menu swaps CG_Date_1 for CG_Date_2 and shows the CG dialog.
            // Tapping its button ends the CG and shows the next script's scenes.
            play.Run("call UI_InGameMenu NextCG", "wait 1");
            Assert.True(Shown("CG_Date_2"));
            Assert.False(SceneManager.GetSceneByName("CG_Date_1").IsValid());
            Assert.True(GameObject.Find("CgDialogPanel"));
            play.Run("tap CgDialogButton", "wait 1");
            Assert.True(Shown("BG_Kelas") && Shown("Char_Mita"));
        }
    }
}
