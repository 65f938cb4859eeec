// Stand-in for Unity Ads (namespace UnityEngine.Advertisements), with no network and no real ads.
// Initialize with a non-empty game id makes every placement ready on a later frame; an empty id
// leaves none ready. Show of a ready placement answers ShowResult.Finished on a later frame and the
// placement is ready again on the frame after; Show of one that is not ready answers
// ShowResult.Failed on a later frame. Show without a placement id uses the default placement, "video".
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private const string DefaultPlacement = "video";
        private static bool s_Ready;
        private static readonly HashSet<string> s_Showing = new HashSet<string>();

        static Advertisement() { AdFrames.Cleared += () => { s_Ready = false; s_Showing.Clear(); }; }

        public static bool isSupported { get { return Application.isMobilePlatform; } }

        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId)) { Debug.Log("[Advertisement] no game id: no placement will be ready"); return; }
            AdFrames.Later(() => s_Ready = true);
        }

        public static bool IsReady() { return IsReady(DefaultPlacement); }
        public static bool IsReady(string placementId) { return s_Ready && !string.IsNullOrEmpty(placementId) && !s_Showing.Contains(placementId); }

        public static void Show(ShowOptions options) { Show(DefaultPlacement, options); }
        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady(placementId);
            if (ready) s_Showing.Add(placementId);
            Debug.Log("[Advertisement] " + placementId + (ready ? " shown" : " is not ready"));
            AdFrames.Later(() =>
            {
                if (ready) AdFrames.Later(() => s_Showing.Remove(placementId));
                options?.resultCallback?.Invoke(ready ? ShowResult.Finished : ShowResult.Failed);
            });
        }
    }
}
