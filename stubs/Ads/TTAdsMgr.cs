// Stand-in for the TT ad network's manager (TTAdsMgr), the one layer of that network the game calls,
// with no network and no real ads. Init takes the network's app id and code ids from the game's ad
// config (the "AdConfig" resource, fields TT_*_Android as AdConst names them): with an app id it is
// initialised on a later frame and each slot with a code id is loaded on the frame after (a slot with
// an empty code id fails to load); without one nothing loads. A shown interstitial or full-screen
// video closes on a later frame (OnInterestitialClose), a shown reward video rewards on a later frame
// (OnAdRewarded(true)); each then loads again. Banner and cube views stay loaded while shown or hidden.
// Showing a slot that is not loaded does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TTAdsMgr
{
    private enum Slot { Banner, Cube, Interstitial, FullScreenVideo, RewardVideo }

    /// <summary>The TT fields of the ad config; JsonUtility fills them.</summary>
    [Serializable]
    private class Config
    {
#pragma warning disable CS0649
        public string TT_AdId_Android, TT_BannerCodeID_Android, TT_CubeCodeID_Android, TT_InterteristalCodeID_Android,
            TT_FullScreenVideoCodeID_Android, TT_RewardVideoCodeID_Android;
#pragma warning restore CS0649
    }

    private static TTAdsMgr s_Instance;
    private readonly Dictionary<Slot, string> m_CodeIds = new Dictionary<Slot, string>();
    private readonly HashSet<Slot> m_Loaded = new HashSet<Slot>();

    public Action<bool> OnAdRewarded;
    public Action OnInterestitialClose;
    public bool IsInitOk { get; private set; }

    static TTAdsMgr() { AdFrames.Cleared += () => s_Instance = null; }
    private TTAdsMgr() { }
    public static TTAdsMgr Instance { get { if (s_Instance == null) { AdFrames.Keep(); s_Instance = new TTAdsMgr(); } return s_Instance; } }

    public void Init()
    {
        Config c = null;
        TextAsset asset = Resources.Load<TextAsset>("AdConfig");
        try { if (asset != null) c = JsonUtility.FromJson<Config>(asset.text); }
        catch (Exception e) { Debug.LogError("[TTAdsMgr] AdConfig unreadable: " + e.Message); }
        if (c == null || string.IsNullOrEmpty(c.TT_AdId_Android)) { Debug.Log("[TTAdsMgr] no app id: not initialised"); return; }
        m_CodeIds[Slot.Banner] = c.TT_BannerCodeID_Android;
        m_CodeIds[Slot.Cube] = c.TT_CubeCodeID_Android;
        m_CodeIds[Slot.Interstitial] = c.TT_InterteristalCodeID_Android;
        m_CodeIds[Slot.FullScreenVideo] = c.TT_FullScreenVideoCodeID_Android;
        m_CodeIds[Slot.RewardVideo] = c.TT_RewardVideoCodeID_Android;
        AdFrames.Later(() =>
        {
            IsInitOk = true;
            foreach (Slot slot in m_CodeIds.Keys) Load(slot);
        });
    }

    public bool IsBannerLoadReady() { return m_Loaded.Contains(Slot.Banner); }
    public bool IsCubeAdLoadReady() { return m_Loaded.Contains(Slot.Cube); }
    public bool IsInterstitialLoadReady() { return m_Loaded.Contains(Slot.Interstitial); }
    public bool IsRewardAdLoadReady() { return m_Loaded.Contains(Slot.RewardVideo); }

    public void ShowBannerAd() { View(Slot.Banner, "shown"); }
    public void HideBannerAd() { View(Slot.Banner, "hidden"); }
    public void ShowCubeAd() { View(Slot.Cube, "shown"); }
    public void HideCubeAd() { View(Slot.Cube, "hidden"); }

    public void ShowIntertertalAd() { Play(Slot.Interstitial, () => OnInterestitialClose?.Invoke()); }
    /// <summary>The other way in to the interstitial (the SDK test screen's): the same slot.</summary>
    public void ShowIntertertalAd2() { Play(Slot.Interstitial, () => OnInterestitialClose?.Invoke()); }
    public void ShowFullScreenVideoAd() { Play(Slot.FullScreenVideo, () => OnInterestitialClose?.Invoke()); }
    public void ShowRewardAd() { Play(Slot.RewardVideo, () => OnAdRewarded?.Invoke(true)); }

    private void Load(Slot slot)
    {
        AdFrames.Later(() =>
        {
            if (!string.IsNullOrEmpty(m_CodeIds[slot])) m_Loaded.Add(slot);
            else Debug.Log("[TTAdsMgr] " + slot + " failed to load: no code id");
        });
    }

    private void View(Slot slot, string what) { if (m_Loaded.Contains(slot)) Debug.Log("[TTAdsMgr] " + slot + " " + what); }

    private void Play(Slot slot, Action closed)
    {
        if (!m_Loaded.Remove(slot)) { Debug.Log("[TTAdsMgr] " + slot + " is not loaded"); return; }
        Debug.Log("[TTAdsMgr] " + slot + " shown");
        AdFrames.Later(() => { closed(); Load(slot); });
    }
}
