/*
 * Full-screen pause overlay: opening it shows the clue ad and hides the banner, and closing it
 * hides the clue ad and stops the finger hint.
 */
using UnityEngine;

namespace Welrolio 
{
    public class Window_Pause : WindowBase
    {
        public RectTransform m_BgTrans;
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            this.m_BgTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        public override void Open()
        {
            base.Open();
            AdManager.Instance.ShowClueAd(false);
            AdManager.Instance.HideBannerAd();
        }

        public override void Close()
        {
            base.Close();
            AdManager.Instance.HideClueAd();
            UIRoot.Instance.m_fingerHint.stopShowFinger();
        }
    }
}
