// Stand-in for the ads service (UnityEngine.Advertisements): ready once initialised; a shown video
// prints that an ad was shown and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            if (isInitialized) Console.WriteLine("[ads] video ad shown: " + placementId);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
