// Not part of any SDK: the hidden object whose Update gives the ad stand-ins their "later frame".
// The real SDKs answer a request from their own threads a moment after it; here the answer is queued
// and fired by this runner on a frame after the one that asked. When the runner is destroyed
// (EngineHost.Reset) the pending answers are dropped and the ad stand-ins forget their state and
// listeners, as after a restart of the app.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class AdFrames : MonoBehaviour
{
    private static AdFrames s_Runner;
    private readonly List<KeyValuePair<int, Action>> m_Pending = new List<KeyValuePair<int, Action>>();

    /// <summary>Raised when the runner goes: each ad stand-in clears its state.</summary>
    internal static event Action Cleared;

    /// <summary>Makes the runner if there is none: called wherever an ad stand-in takes state or listeners.</summary>
    internal static void Keep()
    {
        if (s_Runner == null) s_Runner = new GameObject("AdFrames") { hideFlags = HideFlags.HideAndDontSave }.AddComponent<AdFrames>();
    }

    /// <summary>Runs the action on a frame after this one.</summary>
    internal static void Later(Action action)
    {
        Keep();
        s_Runner.m_Pending.Add(new KeyValuePair<int, Action>(EngineHost.FrameCount, action));
    }

    private void Update()
    {
        int frame = EngineHost.FrameCount;
        List<KeyValuePair<int, Action>> due = m_Pending.FindAll(p => p.Key < frame);
        m_Pending.RemoveAll(p => p.Key < frame);
        foreach (var p in due) EngineHost.Guard(p.Value);
    }

    private void OnDestroy()
    {
        m_Pending.Clear();
        if (ReferenceEquals(s_Runner, this)) s_Runner = null;
        Cleared?.Invoke();
    }
}
