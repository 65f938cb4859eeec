// Stand-in for the Vungle plugin (Vungle and AdFinishedEventArgs), with no network and no real ads.
// init with a non-empty app id raises onInitializeEvent on a later frame (an empty one never does);
// loadAd of a placement given to init makes it available on a later frame; playAd of an available
// placement raises onAdFinishedEvent on a later frame for a completed view, and the placement must be
// loaded again. playAd of a placement that is not available does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
}

public static class Vungle
{
    private static bool s_Initialized;
    private static readonly HashSet<string> s_Placements = new HashSet<string>();
    private static readonly HashSet<string> s_Available = new HashSet<string>();

    private static Action s_OnInitialize;
    private static Action<string, AdFinishedEventArgs> s_OnAdFinished;

    public static event Action onInitializeEvent { add { AdFrames.Keep(); s_OnInitialize += value; } remove { s_OnInitialize -= value; } }
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent { add { AdFrames.Keep(); s_OnAdFinished += value; } remove { s_OnAdFinished -= value; } }

    static Vungle()
    {
        AdFrames.Cleared += () =>
        {
            s_Initialized = false;
            s_Placements.Clear();
            s_Available.Clear();
            s_OnInitialize = null;
            s_OnAdFinished = null;
        };
    }

    public static void init(string appId, string[] placements)
    {
        if (string.IsNullOrEmpty(appId)) { Debug.Log("[Vungle] no app id: not initialised"); return; }
        AdFrames.Later(() =>
        {
            s_Initialized = true;
            foreach (string p in placements ?? new string[0]) if (!string.IsNullOrEmpty(p)) s_Placements.Add(p);
            s_OnInitialize?.Invoke();
        });
    }

    public static void loadAd(string placementID)
    {
        AdFrames.Later(() =>
        {
            if (s_Initialized && placementID != null && s_Placements.Contains(placementID)) s_Available.Add(placementID);
            else Debug.Log("[Vungle] " + placementID + " failed to load");
        });
    }

    public static bool isAdvertAvailable(string placementID) { return placementID != null && s_Available.Contains(placementID); }

    public static void playAd(string placementID)
    {
        if (!isAdvertAvailable(placementID)) { Debug.Log("[Vungle] " + placementID + " is not available"); return; }
        s_Available.Remove(placementID);
        float start = Time.unscaledTime;
        AdFrames.Later(() => s_OnAdFinished?.Invoke(placementID, new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = Time.unscaledTime - start }));
    }
}
