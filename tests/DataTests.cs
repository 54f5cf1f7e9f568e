/*
 * Checks the shipped data files against each other and against loaded resources, parsing them with
 * the game's own JsonUtility reader types. Scripts supplies one script per case, and that test
 * checks that every jump target resolves to an event id in the same script. It also checks that
 * each background, character, face and music track the script names exists. The second test checks
 * that every image layer in the two visual lists loads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shipped lists and scripts, read through the game's own readers.</summary>
public class DataTests
{
    /// <summary>
    /// Reads StreamingAssets/TXT/&lt;name&gt;.txt whole; a missing file throws, which fails the
    /// test.
    /// </summary>
    static string Txt(string name) { return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "TXT", name + ".txt")); }

    static List<VisualAssetItem> List(string name) { return JsonUtility.FromJson<VisualAssetReader>(Txt(name)).data; }

    /// <summary>An id as Gameplay_GetEventID pads it: six fraction digits.</summary>
    static string Padded(string id)
    {
        string[] parts = id.Split('.');
        // Only the part after the first dot is padded. "4.1" becomes "4.100000", a bare "4" comes
        // back unchanged, and any third part is dropped.
        return parts.Length < 2 ? id : parts[0] + "." + parts[1].PadRight(6, '0');
    }

    /// <summary>
    /// Yields 36 cases. For each of the two languages there are six semesters plus one ending for
    /// each of two genders, then four heroine endings named from WinType in upper case.
    /// </summary>
    public static IEnumerable<object[]> Scripts()
    {
        foreach (string language in new[] { "English", "Indonesia" })
        {
            foreach (string gender in new[] { "COWOK", "CEWEK" })
            {
                for (int n = 1; n <= 6; n++) yield return new object[] { language + "/" + gender + "_SEMESTER_" + n };
                yield return new object[] { language + "/" + gender + "_JOMBLO_ENDING" };
            }
            foreach (WinType love in new[] { WinType.Mita, WinType.Rika, WinType.Agnes, WinType.Lena })
                yield return new object[] { language + "/" + love.ToString().ToUpper() + "_ENDING" };
        }
    }

    [Theory]
    [MemberData(nameof(Scripts))]
    public void EveryTargetAndAssetAScriptNamesExists(string script)
    {
        List<SemesterItem> rows = JsonUtility.FromJson<SemesterReader>(Txt(script)).data;
        // Ids are kept as written, while targets are padded before lookup, so a target written
        // "4.1" matches an event stored as "4.100000".
        var ids = new HashSet<string>(rows.Select(r => r.EventID));
        var backgrounds = List("BG_LIST").Select(b => b.ID.ToLower()).ToList();
        var characters = List("CHARA_LIST").Select(c => c.ID.ToLower()).ToList();
        Assert.NotEmpty(rows);
        foreach (SemesterItem row in rows.Where(r => !string.IsNullOrEmpty(r.EventID)))
        {
            // Targets are the '|'-separated NextEventID branches plus the requirement-fail
            // fallback. Empty pieces, such as a missing fallback, are dropped.
            foreach (string target in (row.NextEventID ?? "").Split('|').Append(row.NextEventIfRequirementFail).Where(t => !string.IsNullOrEmpty(t)))
                Assert.True(ids.Contains(Padded(target)), script + " " + row.EventID + " names " + target);
            Assert.True(row.Background == null || backgrounds.Contains(row.Background.ToLower()), script + " " + row.Background);
            // Gebetan is the one character name exempt from both the list check and the face
            // check.
            Assert.True(row.Character == null || row.Character == "Gebetan" || characters.Contains(row.Character.ToLower()), script + " " + row.Character);
            Assert.True(row.Face == null || row.Character == "Gebetan" || Resources.Load<Texture>("IMG/CHARA/" + row.Character.ToUpper() + "_" + row.Face.ToUpper()) != null, script + " " + row.Face);
            Assert.True(row.BGM == null || Resources.Load<AudioClip>("BGM/" + row.BGM) != null, script + " BGM " + row.BGM);
        }
    }

    [Fact]
    public void EveryLayerOfTheListsHasAnImage()
    {
        foreach (var (list, folder) in new[] { ("BG_LIST", "BG"), ("CHARA_LIST", "CHARA") })
            foreach (VisualAssetItem item in List(list))
                foreach (string layer in new[] { item.Base, item.Overlay_1, item.Overlay_2, item.Overlay_3, item.Overlay_4 }.Where(l => l != ""))
                    Assert.True(Resources.Load<Texture>("IMG/" + folder + "/" + layer.ToUpper()) != null, layer);
        Assert.NotNull(Resources.Load<AudioClip>("BGM/test1"));
        Assert.NotNull(Resources.Load<AudioClip>("BGM/" + Constants.DEFAULT_BGM));
    }
}
