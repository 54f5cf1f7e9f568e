/*
 * Connects the game to Google Play Games and turns story events into achievement reports. startGPS
 * has to run first, because it activates the platform that SignIn, SignOut and the other calls go
 * through. SignIn and SignOut record the login state in the save data. checkAchievement maps an
 * event string to one position in the saved achievementList text, reports through
 * UnlockAchievement or ProgressAchievement, and marks that position '1' so the same event does not
 * report twice. Flags are written back only while signed in, and the save is written at the end of
 * each checkAchievement call that gets past its null check.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class gpsController : genericSingletonClass<gpsController>
{
#pragma warning disable 0649
    /// <summary>
    /// Assigned in checkAchievement to the Text on the object named debugText3. SignIn declares its
    /// own local of the same name and never touches this field.
    /// </summary>
    public UnityEngine.UI.Text debugText;
#pragma warning restore 0649
    /// <summary>
    /// Builds the default client configuration with no options added, turns on the library's debug
    /// logging, then initializes and activates the platform; InitializeInstance has to come before
    /// Activate.
    /// </summary>
    public void startGPS()
    {
        // create client configuration
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder().Build();
        // enable debug logs
        PlayGamesPlatform.DebugLogEnabled = true;   

        //initialize Google instance
        PlayGamesPlatform.InitializeInstance (config);
        // Activate makes PlayGamesPlatform the value of Social.Active. SignOut casts Social.Active
        // to that type, so calling SignOut before this has run fails the cast.
        PlayGamesPlatform.Activate ();
    }
    /// <summary>
    /// The result reaches the caller only through callBack: true on success, false on failure. It
    /// is called from inside the Authenticate callback, not from this method's own body.
    /// </summary>
    public void SignIn(System.Action<bool> callBack)
    {
        // Shadows the debugText field. GameObject.Find returns null when no active object has this
        // name, and GetComponent on null then throws, so sign-in needs that object in the scene.
        Text debugText = GameObject.Find("debugText").GetComponent<Text>();
        

        // isLogin is set to 2 and saved before the request, so it stays 2 if authentication fails.
        // Only the success branch changes it to 1.
        GameController.Instance.SaveData.CurrentSaveData.isLogin = 2;
        GameController.Instance.SaveData.Save();

        debugText.text += "trying authenticate -";
        
        Social.localUser.Authenticate((bool success) => {
            Debug.Log(success);
            // Appended before the success check, so it shows for both outcomes; the word added
            // after it tells which one happened.
            debugText.text += " Success authenticate";
            if (success) {
                GameController.Instance.SaveData.CurrentSaveData.isLogin = 1;
                GameController.Instance.SaveData.Save();
                // handle successful authentication
                Debug.Log("Login successful!");
                debugText.text += " sukses";
                // callBack(true) comes after the save, so the caller already sees isLogin at 1.
                callBack(true);
            }
            else {
                debugText.text += " gagal";
                // handle failed authentication
                Debug.LogWarning("Failed to sign in with Google Play Games.");
                // isLogin stays at the 2 written before Authenticate was called.
                callBack(false);
            }
            });
        debugText.text += " end";
    }

    /// <summary>
    /// Sets isLogin back to 2 and saves it before signing out. callBack is always called with
    /// false, and there is no failure branch.
    /// </summary>
    public void SignOut(System.Action<bool> callBack)
    {
        GameController.Instance.SaveData.CurrentSaveData.isLogin = 2;
        GameController.Instance.SaveData.Save();
        ((PlayGamesPlatform)Social.Active).SignOut();
        callBack(false);
    }
    /// <summary>
    /// Gives the Play Games player id while authenticated; otherwise it gives the fixed string
    /// "000000".
    /// </summary>
    public string getIDGPS()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            return PlayGamesPlatform.Instance.localUser.id;
        }
        else
        {
            return "000000";
        }
    }
    /// <summary>
    /// Does nothing while signed out, so no UI opens.
    /// </summary>
    public void showAchievementUI()
    {

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    /// <summary>
    /// Sends 100 percent progress, which unlocks the achievement in one step. While signed out
    /// nothing is sent, and checkAchievement keeps it unflagged.
    /// </summary>
    public void UnlockAchievement(string achId)
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // The callback logs the same line whether success is true or false.
            Social.ReportProgress(achId, 100.0f, (bool success) => {
                Debug.Log("achievement " + achId + " done");
                });
        }
    }
    /// <summary>
    /// Adds count steps to an incremental achievement. Unlike UnlockAchievement, it does not check
    /// sign-in first. checkAchievement always passes 1.
    /// </summary>
    public void ProgressAchievement(string achId, int count)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(achId, count, (bool success) => {
            Debug.Log("achievement: " + achId + ",progress: "+count);
        });
    }

    static System.Collections.Generic.Dictionary<string, int> qs;
    /// <summary>
    /// Returns a copy of sample with one character replaced; for example, changeChar("000", 1, '1')
    /// gives "010". An index outside 0 to sample.Length - 1 throws IndexOutOfRangeException.
    /// </summary>
    string changeChar(string sample, int index, char replacementChar) {
        char[] charArray = sample.ToCharArray();

        charArray[index] = replacementChar;

        return new string(charArray);
    }
    /// <summary>
    /// Looks up one event. If that event's flag in achievementList is still '0', it reports the
    /// matching achievements and flips the flag in the local copy ach. An event name that matches
    /// no case changes nothing, but the save at the end still runs.
    /// </summary>
    public void checkAchievement(string eventName) {
        // Runs before the null check, so this lookup happens even for a null event. An active
        // object named debugText3 must exist, or GetComponent on the null result throws.
        debugText = GameObject.Find("debugText3").GetComponent<Text>();

        // A null event returns before anything is read or saved.
        if (eventName == null)
        {
            return;
        }


        string loveInterest = GameController.Instance.SaveData.GetLoveInterest();
        // A missing love interest becomes the text "null", so event "4/1/0" with no partner turns
        // into "4/1/0/null" and matches the Selbetia case.
        loveInterest = (loveInterest != null) ? loveInterest : "null";

        // ach is a working copy. changeChar returns new strings, so the saved achievementList
        // changes only when it is assigned at the end.
        string ach = GameController.Instance.SaveData.CurrentSaveData.achievementList;

        // Only the exact event "4/1/0" gets the suffix. With a love interest saved, for example
        // "Mita", it becomes "4/1/0/Mita", which no case matches, so nothing is reported.
        eventName = (eventName == "4/1/0") ? (eventName + "/" + loveInterest) : eventName;

        // These defaults stay in place for non-day events; only the "day" case reads partner and
        // dayCount.
        string eventKey = "null";
        string partner = "null";
        int dayCount = 0;
        // Day events have the form "day/<count>/<partner>". For example, "day/60/null" gives
        // eventKey "day", dayCount 60 and partner "null". A count that is not a number makes
        // int.Parse throw.
        if (eventName.Contains("day/"))
        {
            // Contains matches "day/" anywhere in the name, not only at the start. An event with
            // fewer than three parts, such as "day/5", throws at index 2.
            eventKey = eventName.Split('/')[0];
            dayCount = int.Parse(eventName.Split('/')[1]);
            partner = eventName.Split('/')[2];
            // eventName becomes just "day" so the switch reaches the day case.
            eventName = eventKey;
        }

        // String cases are compared by exact ordinal equality, so case and spacing must match.
        // Each case reads the character of ach at its own fixed index with Substring(i, 1), where
        // '0' means not yet recorded. The highest index read is 49, so ach needs at least 50
        // characters, or the later cases throw ArgumentOutOfRangeException.
        switch (eventName)
        {
            case "1/5/0":
                // Flag 0. The same pattern repeats in every case: check the flag, report, then
                // flip the flag so later calls skip the branch as long as the flag is kept.
                if (ach.Substring(0, 1) == "0") {
                        debugText.text = "MOS";
                        Debug.Log("MOS");
                        UnlockAchievement("ACHIEVEMENT_ID_MOS");
                        // ach is flipped right after the call, whether or not UnlockAchievement
                        // actually sent anything. The write-back at the end decides whether the
                        // flip is kept.
                        ach = changeChar(ach, 0, '1');
                }
                break;
            // Besides its own unlock, this adds one step each to LOYAL_CLIQUE and SMART_STUDENT.
            // "new/2" adds the same two steps, and "new/3" adds one more SMART_STUDENT step.
            // Reaching all three gives LOYAL_CLIQUE 2 steps and SMART_STUDENT 3.
            case "new/1":
                if (ach.Substring(1, 1) == "0") {
                        debugText.text = "Deja vu";
                        Debug.Log("Deja vu");
                        UnlockAchievement("ACHIEVEMENT_ID_DEJA_VU");

                    ProgressAchievement("ACHIEVEMENT_ID_LOYAL_CLIQUE", 1);
                    ProgressAchievement("ACHIEVEMENT_ID_SMART_STUDENT", 1);
                    ach = changeChar(ach, 1, '1');
                }
                break;
            // Progress only, with no unlock of its own.
            case "new/2":
                if (ach.Substring(2, 1) == "0") {
                        debugText.text = "another time, another change";
                        Debug.Log("another time, another change: " + ach);
                        ProgressAchievement("ACHIEVEMENT_ID_LOYAL_CLIQUE", 1);
                        ProgressAchievement("ACHIEVEMENT_ID_SMART_STUDENT", 1);
                        ach = changeChar(ach, 2, '1');
                }
                break;
            case "new/3":              
                if (ach.Substring(3, 1) == "0")
                {
                    debugText.text = "Learn.Graduate.Repeat";
                    Debug.Log("Learn.Graduate.Repeat");
                    ProgressAchievement("ACHIEVEMENT_ID_SMART_STUDENT", 1);
                    ach = changeChar(ach, 3, '1');
                }
                break;
    
            case "end":           
                if (ach.Substring(4, 1) == "0")
                {
                    debugText.text = "Kelulusan";
                    Debug.Log("Kelulusan");
                    UnlockAchievement("ACHIEVEMENT_ID_KELULUSAN");
                    ach = changeChar(ach, 4, '1');
                }
                break;
    
            // Flag 6. The four character cases here and "Ending" each add one step to REAL_MAN, so
            // that achievement can get up to 5 steps from this method.
            case "Mita_4":                 
                if (ach.Substring(6, 1) == "0")
                {
                    debugText.text = "Promised Girl";
                    Debug.Log("Promised Girl");
                    UnlockAchievement("ACHIEVEMENT_ID_PROMISED_GIRL");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_MAN", 1);
                    ach = changeChar(ach, 6, '1');
                }
                break;
    
            case "Lena_4":                 
                if (ach.Substring(7, 1) == "0")
                {
                    debugText.text = "CO-OP";
                    Debug.Log("CO-OP");
                    UnlockAchievement("ACHIEVEMENT_ID_CO_OP");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_MAN", 1);
                    ach = changeChar(ach, 7, '1');
                }
                break;
    
            case "Agnes_4":                  
                if (ach.Substring(8, 1) == "0")
                {
                    debugText.text = "Romantic Date";
                    Debug.Log("Romantic Date");
                    UnlockAchievement("ACHIEVEMENT_ID_ROMANTIC_DATES");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_MAN", 1);
                    ach = changeChar(ach, 8, '1');
                }
                break;
    
            case "Rika_4":                  
                if (ach.Substring(9, 1) == "0")
                {
                    debugText.text = "Aggresive Lover";
                    Debug.Log("Aggresive Lover");
                    UnlockAchievement("ACHIEVEMENT_ID_AGGRESIVE_LOVER");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_MAN", 1);
                    ach = changeChar(ach, 9, '1');
                }
                break;
    
            case "Ending":                   
                if (ach.Substring(10, 1) == "0")
                {
                    debugText.text = "To Be Continued..";
                    Debug.Log("To Be Continued..");
                    UnlockAchievement("ACHIEVEMENT_ID_TO_BE_CONTINUED");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_MAN", 1);
                    ach = changeChar(ach, 10, '1');
                }
                break;
    
            // Reached only through the rewrite of "4/1/0" above, when no love interest is saved.
            case "4/1/0/null":                
                if (ach.Substring(11, 1) == "0")
                {
                    debugText.text = "Selbetia";
                    Debug.Log("Selbetia");
                    UnlockAchievement("ACHIEVEMENT_ID_SELBETIA");
                    ach = changeChar(ach, 11, '1');
                }
                break;
    
            case "SELINGKUH":                 
                if (ach.Substring(12, 1) == "0")
                {
                    debugText.text = "SELINGKUH";
                    Debug.Log("SELINGKUH");
                    UnlockAchievement("ACHIEVEMENT_ID_SELINGKUH");
                    ach = changeChar(ach, 12, '1');
                }
                break;
    
            // The ten cases from LOW_AKA to MAX_MOD use flags 13 to 22, and each adds one step to
            // REAL_YOUTH besides its own unlock.
            case "LOW_AKA":                
                if (ach.Substring(13, 1) == "0")
                {
                    debugText.text = "Tinggal Kelas";
                    Debug.Log("Tinggal Kelas");
                    UnlockAchievement("ACHIEVEMENT_ID_TINGGAL_KELAS");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 13, '1');
                }
                break;
    
            case "MIN_SOC":                 
                if (ach.Substring(14, 1) == "0")
                {
                    debugText.text = "Kuper";
                    Debug.Log("Kuper");
                    UnlockAchievement("ACHIEVEMENT_ID_KUPER");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 14, '1');
                }
                break;
    
            case "MIN_MON":                 
                if (ach.Substring(15, 1) == "0")
                {
                    debugText.text = "Dompet Lalat";
                    Debug.Log("Dompet Lalat");
                    UnlockAchievement("ACHIEVEMENT_ID_DOMPET_LALAT");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 15, '1');
                }
                break;
    
            case "MIN_KES":                 
                if (ach.Substring(16, 1) == "0")
                {
                    debugText.text = "Absen";
                    Debug.Log("Absen");
                    UnlockAchievement("ACHIEVEMENT_ID_ABSEN");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 16, '1');
                }
                break;
    
            case "MIN_MOD":                 
                if (ach.Substring(17, 1) == "0")
                {
                    debugText.text = "Pengemis Cinta";
                    Debug.Log("Pengemis Cinta");
                    UnlockAchievement("ACHIEVEMENT_ID_PENGEMIS_CINTA");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 17, '1');
                }
                break;
    
            case "MAX_AKA":                
                if (ach.Substring(18, 1) == "0")
                {
                    debugText.text = "Cerdas";
                    Debug.Log("Cerdas");
                    UnlockAchievement("ACHIEVEMENT_ID_CERDAS");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 18, '1');
                }
                break;
    
            case "MAX_KES":                 
                if (ach.Substring(19, 1) == "0")
                {
                    debugText.text = "Scouted";
                    Debug.Log("Scouted");
                    UnlockAchievement("ACHIEVEMENT_ID_SCOUTED");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 19, '1');
                }
                break;

            case "MAX_SOC":                 
                if (ach.Substring(20, 1) == "0")
                {
                    debugText.text = "Social Butterlfy";
                    Debug.Log("Social Butterfly");
                    UnlockAchievement("ACHIEVEMENT_ID_SOCIAL_BUTTERFLY");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 20, '1');
                }
                break;
    
            case "MAX_MON":                
                if (ach.Substring(21, 1) == "0")
                {
                    debugText.text = "Sultan";
                    Debug.Log("Sultan");
                    UnlockAchievement("ACHIEVEMENT_ID_SULTAN");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 21, '1');
                }
                break;

            case "MAX_MOD":
                if (ach.Substring(22, 1) == "0")
                {
                    debugText.text = "Spirit 101%";
                    Debug.Log("Spirit 101%");
                    UnlockAchievement("ACHIEVEMENT_ID_SPIRIT_101");

                    ProgressAchievement("ACHIEVEMENT_ID_REAL_YOUTH", 1);
                    ach = changeChar(ach, 22, '1');
                }
                break;

            // Milestones apply only while partner is "null", so only single-player day counts count.
            // The nested thresholds unlock every tier reached in one call; for example, dayCount 120
            // unlocks flags 23, 24 and 25.
            case "day":
                // Shows the partner text even when no tier is reached; with a partner set, that
                // text is all the day case changes.
                debugText.text = partner;
                if (partner == "null" && dayCount >= 20)
                {//default null
                    // Each tier's flag is checked on its own, so an earlier tier already being
                    // recorded does not block the later ones. For example, dayCount 300 passes 20,
                    // 60, 100 and 250 and can set flags 23 to 26, but not 27, which needs 360.
                    if (ach.Substring(23, 1) == "0")
                    {
                        debugText.text += " Jomblo Newbie";
                        Debug.Log("Jomblo Newbie");
                        UnlockAchievement("ACHIEVEMENT_ID_JOMBLO_NEWBIE");
                        ach = changeChar(ach, 23, '1');
                    }
                    if (dayCount >= 60)
                    {
                        if (ach.Substring(24, 1) == "0")
                        {
                            debugText.text += " Jomblo Rookie";
                            Debug.Log("Jomblo Rookie");
                            UnlockAchievement("ACHIEVEMENT_ID_JOMBLO_ROOKIE");
                            ach = changeChar(ach, 24, '1');
                        }
                        if (dayCount >= 100)
                        {
                            if (ach.Substring(25, 1) == "0")
                            {
                                debugText.text += " Jomblo Expert";
                                Debug.Log("Jomblo Expert");
                                UnlockAchievement("ACHIEVEMENT_ID_JOMBLO_EXPERT");
                                ach = changeChar(ach, 25, '1');
                            }
                            if (dayCount >= 250)
                            {
                                if (ach.Substring(26, 1) == "0")
                                {
                                    debugText.text += " Jomblo Dewa";
                                    Debug.Log("Jomblo Dewa");
                                    UnlockAchievement("ACHIEVEMENT_ID_JOMBLO_DEWA");
                                    ach = changeChar(ach, 26, '1');
                                }
                                if (dayCount >= 360)
                                {
                                    if (ach.Substring(27, 1) == "0")
                                    {
                                        debugText.text += " Pertapa Jomblo";
                                        Debug.Log("Pertapa Jomblo");
                                        UnlockAchievement("ACHIEVEMENT_ID_PERTAPA_JOMBLO");
                                        ach = changeChar(ach, 27, '1');
                                    }
                                }
                            }
                        }
                    }
                }
    
                break;

            // The remaining cases are single story events. Each unlocks one achievement and adds
            // no progress steps.
            case "3/1/0":
                if (ach.Substring(29, 1) == "0")
                {
                    debugText.text = "Kisah Kasih di Sekolah";
                    Debug.Log("Kisah Kasih di Sekolah");
                    UnlockAchievement("ACHIEVEMENT_ID_KK_DI_SEKOLAH");
                    ach = changeChar(ach, 29, '1');
                }
                break;

            case "5/1/0":
                if (ach.Substring(30, 1) == "0")
                {
                    debugText.text = "Persiapan Ujian Nasional";
                    Debug.Log("Persiapan Ujian Nasional");
                    UnlockAchievement("ACHIEVEMENT_ID_PERSIAPAN_UN");
                    ach = changeChar(ach, 30, '1');
                }
                break;

            case "1/13/2":
                if (ach.Substring(31, 1) == "0")
                {
                    debugText.text = "Konco";
                    Debug.Log("Konco");
                    UnlockAchievement("ACHIEVEMENT_ID_KONCO");
                    ach = changeChar(ach, 31, '1');
                }
                break;
            case "1/18/1":
                if (ach.Substring(32, 1) == "0")
                {
                    debugText.text = "Cameo";
                    Debug.Log("Cameo");
                    UnlockAchievement("ACHIEVEMENT_ID_CAMEO");
                    ach = changeChar(ach, 32, '1');
                }
                break;
            case "1/57/1":
                // Set before the flag check, so the text appears even when Copycat is already
                // recorded. The other cases set it only inside the check.
                debugText.text = "Copycat";

                if (ach.Substring(33, 1) == "0")
                {
                    Debug.Log("Copycat");

                    UnlockAchievement("ACHIEVEMENT_ID_COPYCAT");
                    ach = changeChar(ach, 33, '1');
                }
                break;
            case "2/29/1":
                if (ach.Substring(34, 1) == "0")
                {
                    debugText.text = "Gourmet";
                    Debug.Log("Gourmet");
                    UnlockAchievement("ACHIEVEMENT_ID_GOURMET");
                    ach = changeChar(ach, 34, '1');
                }
                break;

            case "2/58/1":
                if (ach.Substring(35, 1) == "0")
                {
                    debugText.text = "Dillema";
                    Debug.Log("Dillema");
                    UnlockAchievement("ACHIEVEMENT_ID_DILLEMA");
                    ach = changeChar(ach, 35, '1');
                }
                break;
            case "2/40/2":
                if (ach.Substring(36, 1) == "0")
                {
                    debugText.text = "Dense Protagonist";
                    Debug.Log("Dense Protagonist");
                    UnlockAchievement("ACHIEVEMENT_ID_DENSE_PROTAGONIST");
                    ach = changeChar(ach, 36, '1');
                }
                break;

            case "3/10/2":
                if (ach.Substring(37, 1) == "0")
                {
                    debugText.text = "Konco Akrab";
                    Debug.Log("Konco Akrab");
                    UnlockAchievement("ACHIEVEMENT_ID_KONCO_AKRAB");
                    ach = changeChar(ach, 37, '1');
                }
                break;
            case "3/47/1":
                if (ach.Substring(38, 1) == "0")
                {
                    debugText.text = "Single"; 
                    Debug.Log("Single");
                    UnlockAchievement("ACHIEVEMENT_ID_SINGLE");
                    ach = changeChar(ach, 38, '1');
                }
                break;
            case "3/52/1":
                if (ach.Substring(39, 1) == "0")
                {
                    debugText.text = "Kontradiksi";
                    Debug.Log("Kontradiksi");
                    UnlockAchievement("ACHIEVEMENT_ID_KONTRADIKSI");
                    ach = changeChar(ach, 39, '1');
                }
                break;


            case "4/4/1":
                if (ach.Substring(40, 1) == "0")
                {
                    debugText.text = "Turis";
                    Debug.Log("Turis");
                    UnlockAchievement("ACHIEVEMENT_ID_TURIS");
                    ach = changeChar(ach, 40, '1');
                }
                break;
            case "4/28/2":
                if (ach.Substring(41, 1) == "0")
                {
                    debugText.text = "Lost in Local";
                    Debug.Log("Lost in Local");
                    UnlockAchievement("ACHIEVEMENT_ID_LOST_IN_LOCAL");
                    ach = changeChar(ach, 41, '1');
                }
                break;
            case "4/56/1":
                if (ach.Substring(42, 1) == "0")
                {
                    debugText.text = "Mata Duitan";
                    Debug.Log("Mata Duitan");
                    UnlockAchievement("ACHIEVEMENT_ID_MATA_DUITAN");
                    ach = changeChar(ach, 42, '1');
                }
                break;


            case "5/17/2":
                if (ach.Substring(43, 1) == "0")
                {
                    debugText.text = "Puasa";
                    Debug.Log("Puasa");
                    UnlockAchievement("ACHIEVEMENT_ID_PUASA");
                    ach = changeChar(ach, 43, '1');
                }
                break;
            case "5/27/1":
                if (ach.Substring(44, 1) == "0")
                {
                    debugText.text = "Ingin Tahu";
                    Debug.Log("Ingin Tahu");
                    UnlockAchievement("ACHIEVEMENT_ID_INGIN_TAHU");
                    ach = changeChar(ach, 44, '1');
                }
                break;
            case "5/59/1":
                if (ach.Substring(45, 1) == "0")
                {
                    debugText.text = "Try Out";
                    Debug.Log("Try Out");
                    UnlockAchievement("ACHIEVEMENT_ID_TRY_OUT");
                    ach = changeChar(ach, 45, '1');
                }
                break;

            case "6/8/2":
                if (ach.Substring(46, 1) == "0")
                {
                    debugText.text = "Realita";
                    Debug.Log("Realita");
                    UnlockAchievement("ACHIEVEMENT_ID_REALITA");
                    ach = changeChar(ach, 46, '1');
                }
                break;

            case "6/45/1":
                if (ach.Substring(47, 1) == "0")
                {
                    debugText.text = "Solidaritas";
                    Debug.Log("Solidaritas");
                    UnlockAchievement("ACHIEVEMENT_ID_SOLIDARITAS");
                    ach = changeChar(ach, 47, '1');
                }
                break;

            case "6/55/2":
                if (ach.Substring(48, 1) == "0")
                {
                    debugText.text = "Percaya diri";
                    Debug.Log("Percaya diri");
                    UnlockAchievement("ACHIEVEMENT_ID_PERCAYA_DIRI");
                    ach = changeChar(ach, 48, '1');
                }
                break;
            case "6/43/1":
                if (ach.Substring(49, 1) == "0")
                {
                    debugText.text = "Maknyuss";
                    Debug.Log("Maknyuss");
                    UnlockAchievement("ACHIEVEMENT_ID_MAKNYUSS");
                    ach = changeChar(ach, 49, '1');
                }
                break;
        }

        // Written back only while signed in, so what was reached signed out is reported later.
        // Saved after every call, even when no flag changed.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
            GameController.Instance.SaveData.CurrentSaveData.achievementList = ach;
        GameController.Instance.SaveData.Save();

    }
}
