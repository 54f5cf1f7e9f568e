/*
 * Turns a scene script, loaded as JSON from Resources, into scene requests for
 * controller.sceneLoader and into the two answers offered to the player. LoadScript must run
 * first: it fills sceneScript and answerValue and, when the script names a CG, loads a
 * ScriptStoryCG whose Collection NextCG steps through. Every scene method makes the same choice:
 * while a CG story is present and active it uses one scene, "CG_" plus the current entry's
 * Background, otherwise the pair "BG_" plus BG and "Char_" plus Sprites. SetAnswer rewrites the
 * chosen answer's NextEventID for branch and random events, drawing random ones from a bitmask in
 * the current save data.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class SceneBuilder : MonoBehaviour
{
    [HideInInspector]
    public SceneScript sceneScript;
    [HideInInspector]
    public ScriptStoryCG storyCG;
    [HideInInspector]
    public RootController controller;
    [HideInInspector]
    public int indexStoryCG;
    [HideInInspector]
    public bool storyCGActive;
    [HideInInspector]
    public string storyCGNextScript = string.Empty;
    /// <summary>
    /// Index 0 holds the script's _1 fields and index 1 its _2 fields; SetAnswer edits NextEventID
    /// in place, so a rewritten ID stays until the next LoadScript.
    /// </summary>
    AnswerValue[] answerValue = new AnswerValue[2];
    /// <summary>
    /// Scene names queued by MarkUnloadCurrentScene; SwitchToCurrentScene unloads them and then
    /// empties the list.
    /// </summary>
    List<string> unloadList = new List<string>();

    void Awake ()
    {
        controller = GetComponent<RootController>();
    }

    public void LoadScript(string scriptName)
    {
        Debug.Log(scriptName);
        // Read Script
        TextAsset data = Resources.Load(scriptName) as TextAsset;
        sceneScript = JsonUtility.FromJson<SceneScript>(data.text);

        // Set Answer Value
        answerValue[0].NextEventID = sceneScript.NextEventID_1;
        answerValue[0].Answer = sceneScript.Answer_1;
        answerValue[0].KES = sceneScript.KES_1;
        answerValue[0].MOD = sceneScript.MOD_1;
        answerValue[0].SOC = sceneScript.SOC_1;
        answerValue[0].AKA = sceneScript.AKA_1;
        answerValue[0].MON = sceneScript.MON_1;

        answerValue[1].NextEventID = sceneScript.NextEventID_2;
        answerValue[1].Answer = sceneScript.Answer_2;
        answerValue[1].KES = sceneScript.KES_2;
        answerValue[1].MOD = sceneScript.MOD_2;
        answerValue[1].SOC = sceneScript.SOC_2;
        answerValue[1].AKA = sceneScript.AKA_2;
        answerValue[1].MON = sceneScript.MON_2;

        // A freshly loaded script never starts inside an active CG story; ActivateStoryCG must be
        // called again to enter one.
        storyCGActive = false;
        storyCGNextScript = string.Empty;

        if (IsStoryCG())
        {
            TextAsset storyCGData = Resources.Load(sceneScript.CG) as TextAsset;
            storyCG = JsonUtility.FromJson<ScriptStoryCG>(storyCGData.text);
            // Starts one before the first entry, so the first NextCG call moves to entry 0.
            indexStoryCG = -1;
        }
    }

    public void NextCG()
    {
        // With three entries, successive calls move the index to 0, 1 and 2, and the fourth
        // reaches 3, which equals Count and ends the story.
        indexStoryCG++;

        if (indexStoryCG == storyCG.Collection.Count())
        {
            indexStoryCG = -1;
            // Clearing CG and the active flag makes IsStoryCG and IsStoryCGActive false, so the
            // scene methods fall back to the BG and Char pair.
            sceneScript.CG = string.Empty;
            storyCGActive = false;
            // The argument is read before LoadScript clears storyCGNextScript, so the script
            // stored by ActivateStoryCG is the one loaded.
            LoadScript(storyCGNextScript);
        }
    }

    // Scene Manager
    public void BuildScene()
    {
        // Only requests loading; IsCurrentSceneLoaded and the activate methods use the same names
        // chosen by this condition.
        if (IsStoryCG() && IsStoryCGActive())
        {
            controller.sceneLoader.LoadScene("CG_" + storyCG.Collection[indexStoryCG].Background);
        }
        else
        {
            controller.sceneLoader.LoadScene("BG_" + sceneScript.BG);
            controller.sceneLoader.LoadScene("Char_" + sceneScript.Sprites);
        }
    }

    public bool IsCurrentSceneLoaded()
    {
        if (IsStoryCG() && IsStoryCGActive())
        {
            return controller.sceneLoader.IsSceneLoaded("CG_" + storyCG.Collection[indexStoryCG].Background);
        }

        bool bgScene = controller.sceneLoader.IsSceneLoaded("BG_" + sceneScript.BG);
        bool charScene = controller.sceneLoader.IsSceneLoaded("Char_" + sceneScript.Sprites);

        // The pair counts as loaded only when both the background and the character scene are.
        return bgScene && charScene;
    }

    public void ActivateCurrentScene()
    {
        if (IsStoryCG() && IsStoryCGActive())
        {
            controller.sceneLoader.ActivateScene("CG_" + storyCG.Collection[indexStoryCG].Background);
        }
        else
        {
            controller.sceneLoader.ActivateScene("BG_" + sceneScript.BG);
            controller.sceneLoader.ActivateScene("Char_" + sceneScript.Sprites);
        }
    }

    public void UnloadCurrentScene()
    {
        if (IsStoryCG() && IsStoryCGActive())
        {
            controller.sceneLoader.UnloadScene("CG_" + storyCG.Collection[indexStoryCG].Background);
        }
        else
        {
            controller.sceneLoader.UnloadScene("BG_" + sceneScript.BG);
            controller.sceneLoader.UnloadScene("Char_" + sceneScript.Sprites);
        }
    }

    public void SwitchToCurrentScene()
    {
        // Unloads every scene queued earlier before activating the scenes for the current state,
        // so old and new scenes are swapped in one call.
        int count = unloadList.Count();

        for (int i = 0; i < count; i++)
        {
            controller.sceneLoader.UnloadScene(unloadList[i]);
        }

        unloadList.Clear();

        if (IsStoryCG() && IsStoryCGActive())
        {
            controller.sceneLoader.ActivateScene("CG_" + storyCG.Collection[indexStoryCG].Background);
        }
        else
        {
            controller.sceneLoader.ActivateScene("BG_" + sceneScript.BG);
            controller.sceneLoader.ActivateScene("Char_" + sceneScript.Sprites);
        }
    }

    /// <summary>
    /// Records the names for the present state without unloading them, so SwitchToCurrentScene can
    /// still unload them after the script or CG index has changed and the names would differ.
    /// </summary>
    public void MarkUnloadCurrentScene()
    {
        if (IsStoryCG() && IsStoryCGActive())
        {
            unloadList.Add("CG_" + storyCG.Collection[indexStoryCG].Background);
        }
        else
        {
            unloadList.Add("BG_" + sceneScript.BG);
            unloadList.Add("Char_" + sceneScript.Sprites);
        }
    }

    /// <summary>
    /// index picks the answer, 0 or 1; branchCheck becomes the last part of a branch event ID. The
    /// returned value carries the final NextEventID.
    /// </summary>
    public AnswerValue SetAnswer(int index, int branchCheck)
    {
        if (answerValue[index].NextEventID.Contains("Branch"))
        {
            GetBranchScene(index, answerValue[index].NextEventID, branchCheck);
        }

        // When the current event is itself random, the next one is drawn from the pool left in the
        // save data; once that pool is empty the counters are reset and a new pool starts only if
        // the answer leads to another random event.
        if (sceneScript.GameEventID.Contains("Random"))
        {
            if (IsRandomListCompleted())
            {
                controller.saveDataHelper.CurrentSaveData.CompletedEvent = 0;
                controller.saveDataHelper.CurrentSaveData.RandomCount = 0;

                if (answerValue[index].NextEventID.Contains("Random"))
                {
                    GetNextRandomScene(index, answerValue[index].NextEventID, true);
                }
            }
            else
            {
                // No reset here: the draw reuses the remaining bits and the RandomCount saved when
                // the pool began, and the new ID takes its first two parts from the current event
                // ID.
                GetNextRandomScene(index, sceneScript.GameEventID, false);
            }
        }
        else if (answerValue[index].NextEventID.Contains("Random"))
        {
            // Entering a random event from a non-random one starts a fresh pool sized by the ID's
            // third part.
            GetNextRandomScene(index, answerValue[index].NextEventID, true);
        }

        return answerValue[index];
    }

    void GetBranchScene(int index, string parameter, int branchCheck)
    {
        string[] token = parameter.Split('-');
        // Example: with NextEventID "A-Branch-1" and branchCheck 3, the ID becomes "A-Branch-3".
        answerValue[index].NextEventID = token[0] + "-" + token[1] + "-" + branchCheck;
    }

    void GetNextRandomScene(int index, string parameter, bool resetCount)
    {
        string[] token = parameter.Split('-');
        // A set bit i in CompletedEvent means option i has not been drawn yet; bit 0 is never
        // used.
        int randomCount = controller.saveDataHelper.CurrentSaveData.RandomCount;

        if (resetCount)
        {
            // Example: for a third part of 3, bits 1 to 3 are set, giving 14 (binary 1110).
            randomCount = int.Parse(token[2]);

            for (int i = 1; i < randomCount + 1; i++)
            {
                controller.saveDataHelper.CurrentSaveData.CompletedEvent = controller.saveDataHelper.CurrentSaveData.CompletedEvent |
                    1 << i;
            }
        }

        List<int> index_list = new List<int>();

        for (int i = 1; i < randomCount + 1; i++)
        {
            if ((controller.saveDataHelper.CurrentSaveData.CompletedEvent & 1 << i) != 0)
            {
                index_list.Add(i);
            }
        }

        // Random.Range with int bounds excludes the upper bound, so r is a valid position in
        // index_list.
        int r = UnityEngine.Random.Range(0, index_list.Count());

        answerValue[index].NextEventID = token[0] + "-" + token[1] + "-" + index_list[r];
        // Example: with mask 14 and option 2 drawn, NextEventID ends in "-2" and the mask becomes
        // 10.
        controller.saveDataHelper.CurrentSaveData.SetCompletedEvent(
            controller.saveDataHelper.CurrentSaveData.CompletedEvent & ~(1 << index_list[r]));
        controller.saveDataHelper.CurrentSaveData.RandomCount = randomCount;
    }

    bool IsRandomListCompleted()
    {
        // Zero means every option of the pool has been drawn.
        return controller.saveDataHelper.CurrentSaveData.CompletedEvent == 0;
    }

    public bool IsStoryCG()
    {
        // NextCG clears CG when a story ends, which makes this false.
        return sceneScript.CG != string.Empty;
    }

    public bool IsStoryCGActive()
    {
        // Both are needed: ActivateStoryCG with an empty nextScript leaves the story inactive.
        return storyCGActive && storyCGNextScript != string.Empty;
    }

    /// <summary>
    /// The scene methods index Collection with indexStoryCG, which stays -1 until NextCG runs.
    /// </summary>
    public void ActivateStoryCG(string nextScript)
    {
        storyCGActive = true;
        storyCGNextScript = nextScript;
    }
}
