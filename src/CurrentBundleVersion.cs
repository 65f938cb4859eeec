using UnityEngine;

/// <summary>
/// 资源包id
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string version = "1.0.3";
}
