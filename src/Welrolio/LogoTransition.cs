/*
 * A startup logo screen. OpenLogoTransition builds it in code on top of UIRoot: a full-screen
 * black background, with the logo sprite taken from the texture bundle and starting invisible.
 * StartWindow then plays a timed fade sequence and destroys the object at the end.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 启动Logo过渡
    /// </summary>
    public class LogoTransition : MonoBehaviour
    {
        /// <summary>
        /// 过渡后是否进入开始界面
        /// </summary>
        public bool IsGoStartWindow;
        public Image m_LogoImage;
        public Image m_BgImage;

        /// <summary>
        /// 在UIRoot最上层打开Logo
        /// </summary>
        public static LogoTransition OpenLogoTransition()
        {
            GameObject go = new GameObject("LogoTransition", typeof(RectTransform));
            // Passing false keeps the new object's local values instead of preserving its world
            // position.
            go.transform.SetParent(UIRoot.Instance.transform, false);
            LogoTransition logo = go.AddComponent<LogoTransition>();
            logo.m_BgImage = go.AddComponent<Image>();
            logo.m_BgImage.color = Color.black;
            logo.m_BgImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            GameObject logoGo = new GameObject("Logo", typeof(RectTransform));
            logoGo.transform.SetParent(go.transform, false);
            logo.m_LogoImage = logoGo.AddComponent<Image>();
            // The texture bundle must already be loaded; otherwise LoadAsset logs an error and the
            // image gets a null sprite.
            logo.m_LogoImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, "Logo");
            logo.m_LogoImage.SetNativeSize();
            // Alpha 0 lets the sequence fade the logo in from invisible.
            logo.m_LogoImage.InVisiable();
            return logo;
        }

        /// <summary>
        /// 显示Logo 渐隐后执行回调
        /// </summary>
        public void StartWindow(Action CallBack)
        {
            Debug.Log("显示Logo");
            // Timeline: the logo fades in over 0–0.5 s, holds until 1.5 s and fades out by 2.0 s;
            // the callback runs at 2.0 s, the background fades by 2.5 s, and the object is then
            // destroyed.
            DOTween.Sequence()
                   .Append(m_LogoImage.DOFade(1, 0.5f))
                   .AppendInterval(1f)
                   .Append(m_LogoImage.DOFade(0, 0.5f))
                   .AppendCallback(() =>
                   {
                       // With IsGoStartWindow false, its default, the callback is skipped, but the
                       // background still fades and the object is still destroyed.
                       if (IsGoStartWindow)
                       {
                           CallBack?.Invoke();
                       }
                   })
                   .Append(m_BgImage.DOFade(0, 0.5f))
                   .AppendCallback(() => Destroy(gameObject));
        }
    }
}
