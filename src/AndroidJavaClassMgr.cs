/*
 * Lazily creates one shared holder for the Android UnityPlayer class and its current activity,
 * both looked up once on the first access to Instance. GetCurrentActivity returns that cached
 * reference, and the lookups only succeed when running on Android.
 */
using UnityEngine;

/// <summary>
/// 通过unity,获取安卓类的类
/// </summary>
public class AndroidJavaClassMgr : MonoBehaviour
{
    static AndroidJavaClassMgr m_Instance = null;

    AndroidJavaClass unityPlayer;
    AndroidJavaObject currentActivity;

    public static AndroidJavaClassMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AndroidJavaClassMgr();
                m_Instance.InitAndroidClass();
            }
            return m_Instance;
        }
    }

    private void InitAndroidClass()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        //获得当前安卓的活动程序
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public AndroidJavaObject GetCurrentActivity()
    {
        return currentActivity;
    }
}
