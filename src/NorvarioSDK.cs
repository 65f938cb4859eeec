/*
 * Lazily creates one MonoBehaviour on its own GameObject as the SDK entry point. Init stores the
 * root canvas, places an instance of the AdManager prefab under it, then sets up the ad config,
 * the ad utility and the IAP item list in that order.
 */
using UnityEngine;

/// <summary>
/// SDK入口 初始化广告和支付
/// </summary>
public class NorvarioSDK : MonoBehaviour
{
    private static NorvarioSDK m_Instance;
    public static NorvarioSDK Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("NorvarioSDK").AddComponent<NorvarioSDK>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 是否开始检查网络
    /// </summary>
    public bool StartNetWorkCheck;

    /// <summary>
    /// Set only in Init, so it stays null until Init has run.
    /// </summary>
    public Canvas m_RootCanvas { get; private set; }

    public void Init(Canvas RootCanvas, IAPTYPE IAPType, bool IsDebug)
    {
        Debug.Log("NorvarioSDK Init " + IAPType + " debug:" + IsDebug);
        m_RootCanvas = RootCanvas;
        //广告管理 (网络检查提示) 放在根画布下
        Instantiate(Resources.Load<GameObject>("AdManager"), RootCanvas.transform);
        AdConst.InitAdConfig();
        AdUtil.Instance.Init();
        IAPManager.Instance.Init();
    }
}
