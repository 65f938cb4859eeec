// Stand-ins for the analytics and crash-report SDKs the game calls: TalkingData's game analytics
// (TalkingDataGA, TDGAVirtualCurrency, TDGAItem) and Bugly (BuglyAgent, LogSeverity). They log what
// they are told with Debug.Log and send nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    private static string s_DeviceId;

    /// <summary>The analytics' own id for this device: made on first call, kept for the run.</summary>
    public static string GetDeviceId() { return s_DeviceId ?? (s_DeviceId = Guid.NewGuid().ToString("N")); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("[TalkingDataGA] event " + actionId + " {" + values + "}");
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeSuccess(string orderId) { Debug.Log("[TalkingDataGA] charge success, order " + orderId); }
    public static void OnReward(double virtualCurrencyAmount, string reason) { Debug.Log("[TalkingDataGA] reward " + virtualCurrencyAmount + ": " + reason); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Debug.Log("[TalkingDataGA] purchase " + itemNumber + " x " + item + " for " + priceInVirtualCurrency);
    }
}

public enum LogSeverity { LogInfo }

public static class BuglyAgent
{
    public static void InitWithAppId(string appId) { Debug.Log("[Bugly] init " + appId); }
    public static void EnableExceptionHandler() { Debug.Log("[Bugly] exception handler enabled"); }
    public static void PrintLog(LogSeverity level, string format, params object[] args)
    {
        Debug.Log("[Bugly " + level + "] " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
    }
}
