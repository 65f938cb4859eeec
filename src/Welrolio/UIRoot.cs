/*
 * Manages the game's shared screen overlays and the full-screen size used to lay them out. Init
 * must run first: it sets Instance, reads the screen aspect to pick the CanvasScaler match mode
 * and full-screen size, and builds reusable paused DOTween tweens. The other methods then restart,
 * reverse or complete those tweens instead of making new ones. m_LoadingBg is shared by the
 * loading, fade-to-black and translucent overlays, so each of them resets its colour and raycast
 * blocking. The skip and reset buttons keep one callback each, which the Show methods set and the
 * Hide methods clear.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot Instance
        {
            get;
            private set;
        }
        private RectTransform m_FloatingTrans;
        /// <summary>
        /// Init creates each of these with auto-kill off. They survive after playing and can be
        /// replayed with Restart, PlayForward or PlayBackwards.
        /// </summary>
        private Tweener m_LoadingSignTweener;
        private Tweener m_CloseLoadingTweener;
        private Tweener m_CloseBlackTweener;
        private Tweener m_PopScaleTweener;
        private Sequence m_FloatingTweener;

        public Image m_LoadingBg;
        public Image m_LoadingSign;
        public Image m_FloatingBg;
        public Image m_TopMaskBg;
        public Text m_FloatingText;
        public Text m_TopText;
        public RectTransform m_MissionPanel;
        public RectTransform[] m_WindowPanels;
        public GraphicRaycaster m_GraphicRaycast;

        public Image m_PopCloseMask;
        public Image m_PopFg;
        public RectTransform m_PopPanel;
        public RectTransform m_PopScaleTrans;
        private RectTransform m_PopFgTrans;
        private RectMask2D m_PopCutOutMask;
        
        public Canvas m_Canvas
        {
            get;
            private set;
        }
        internal Vector3 m_FullScreenScale;//全屏缩放大小
        internal Vector2 m_FullScreenSize;//尺寸
        public float m_ScreenAspect=1;//屏幕宽高比

        [Header("引导")]
        public Guide m_Guide;

        //底部广告条
        public Image m_bannerBg;

        //跳过
        public Image m_SkipImage;
        public Text m_SkipText;
        private System.Action m_SkipCallBack;
        /// <summary>
        /// The gold cost that Btn_Skip checks and deducts. ShowSkipBtn also writes it into the skip
        /// text.
        /// </summary>
        private int m_SkipNum;

        //重置
        public Image m_ResetImage;
        private System.Action m_ResetCallBack;

        public FingerHint m_fingerHint; //任务指示

        public int iphoneXMoveY;

        public bool isGoodGame;
        public CameraShake m_cameraShake;

        public AlMissionBlink m_missionBlink;

        //剧情文字阴影
        public Image m_shadeImage;

        /// <summary>
        /// Caches components and builds every tween the other methods use, so it must be called
        /// before any of them.
        /// </summary>
        public void Init()
        {
            Instance = this;
            m_Canvas = GetComponent<Canvas>();
            m_FloatingTrans = m_FloatingBg.rectTransform;
            m_PopFgTrans = m_PopFg.rectTransform;
            m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();

            CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
            float designAspect = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
            float screenAspect = (float)Screen.width / Screen.height;
            m_ScreenAspect = screenAspect;
            // A screen narrower than the design aspect matches width and keeps the reference
            // resolution as the full-screen size. A wider or equal screen matches height and grows
            // the full-screen size to the screen's aspect.
            if (designAspect > screenAspect)
            { //iphone4s 跟设备设计尺寸对比， m_FullScreenScale 算放大倍数
                canvasScaler.matchWidthOrHeight = 0f;
                m_FullScreenScale = Vector3.one;
                m_FullScreenSize = canvasScaler.referenceResolution;
            }
            else
            {
                canvasScaler.matchWidthOrHeight = 1f;
                float fullScale = Screen.height / 640f;
                // allScale is the screen aspect divided by the 1136:640 aspect. For a 2436x1125
                // screen, fullScale = 1125/640 ≈ 1.758 and allScale = 2436/(1136*1.758) ≈ 1.22,
                // which gives a full-screen size of about 1386x781.
                float allScale = Screen.width / (1136f * fullScale);
                m_FullScreenScale = new Vector3(allScale, allScale, 1);
                m_FullScreenSize = new Vector2(1136f * allScale, 640f * allScale);
            }

            // The spinner turns one full circle every 2 seconds at a constant rate. Its play and
            // pause callbacks show and hide the sign image, so Restart shows it and Pause hides
            // it.
            m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360)
                                                              .OnPlay(() => { m_LoadingSign.enabled = true; })
                                                              .OnPause(() => { m_LoadingSign.enabled = false; })
                                                              .SetEase(Ease.Linear)
                                                              .SetAutoKill(false)
                                                              .Pause();

            // Over 3 seconds the floating message moves to local Y 200 while its background and
            // text fade to transparent. Restart replays it from the beginning each time a message
            // is shown.
            m_FloatingTweener = DOTween.Sequence()
                                       .Append(m_FloatingTrans.DOLocalMoveY(200, 3))
                                       .Insert(0.0f, m_FloatingBg.DOFade(0.0f, 3.0f))
                                       .Insert(0.0f, m_FloatingText.DOFade(0.0f, 3.0f))
                                       .SetAutoKill(false)
                                       .Pause();

            m_CloseLoadingTweener = m_LoadingBg.DOFade(0f, 2f)
                                          .SetAutoKill(false).Pause();

            // Completing this fade at once leaves the overlay clear. ShowBlack then plays it
            // backwards to fade in, and HideBlack plays it forwards to fade out.
            m_CloseBlackTweener = m_LoadingBg.DOFade(0f, 0.5f)
                                          .SetAutoKill(false);
            m_CloseBlackTweener.Complete();
            m_LoadingBg.enabled = true;


            // The popup grows to full scale over 0.3 s with a slight overshoot. HidePops rewinds
            // it to the starting scale, so the next ShowPops grows it again.
            m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f)
                                               .SetEase(Ease.OutBack)
                                               .SetAutoKill(false)
                                               .Pause();

            RectTransform trans = m_PopCloseMask.rectTransform;

            Vector2 fullScreenSize = m_FullScreenSize;
            // The loading overlay and the popup close mask are both sized to the full-screen size
            // so they cover the whole screen in either scaling case.
            m_LoadingBg.rectTransform.sizeDelta = fullScreenSize;
            trans.sizeDelta = fullScreenSize;

            m_Guide.Init();
           
            // Init sets this to 0, so ShowPops only moves popups when other code sets a positive
            // value afterwards.
            iphoneXMoveY =  0;
            SDK_Init.Init(m_Canvas);
        }

        public void ShowFloatingText(TextID textId, bool restart=true)
        {
            m_FloatingText.SetText(textId);
            // The background is padded by 50 units in each direction around the text's preferred
            // size.
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
            // With restart false, only the text and background size change and any running float
            // animation keeps going.
            if(restart)
            {
                m_FloatingTweener.Restart();
            }
            
        }

        public void ShowFloatingText(string text, bool restart = true)
        {
            m_FloatingText.text = text;
            m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
            if (restart)
            {
                m_FloatingTweener.Restart();
            }
        }

        /// <summary>
        /// 在顶部显示字体
        /// </summary>
        public void ShowTop(string ID)
        {
            m_TopText.text = LanguageManager.Instance.GetText(ID);

            m_TopMaskBg.enabled = m_TopText.enabled =true;
            // DelayHideText hides the top text and its mask 3 seconds later.
            CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
        }

        /// <summary>
        /// 在顶部显示字符串
        /// </summary>
        public void ShowTopStr(string text)
        {
            m_TopText.text = text;

            m_TopMaskBg.enabled = m_TopText.enabled = true;
            CoroutineManager.Instance.AddCoroutine("FloatingText", DelayHideText());
        }

        private IEnumerator DelayHideText()
        {
            yield return new WaitForSeconds(3);
            m_TopMaskBg.enabled = m_TopText.enabled = false;
        }

        public void ShowTransLoading()
        {
            // A 40% black overlay that still blocks input underneath, unlike the opaque black one
            // set by ShowLoading.
            m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
            m_LoadingBg.raycastTarget = true;

            m_LoadingSignTweener.Restart();
        }
        public void ShowLoading(bool ShowLoadIcon = true)
        {
            m_LoadingBg.color = Color.black;
            m_LoadingBg.raycastTarget = true;

            if (ShowLoadIcon)
            {
                m_LoadingSignTweener.Restart();
            }

        }
        /// <summary>
        /// Stops the spinner and lets input through. With Fade the overlay fades out over 2 s;
        /// otherwise it disappears at once.
        /// </summary>
        public void CloseLoading(bool Fade = false)
        {
            m_LoadingSignTweener.Pause();
            m_LoadingBg.raycastTarget = false;
            if (Fade)
            {
                m_CloseLoadingTweener.Restart();
            }
            else
            {
                m_LoadingBg.color = Color.clear;
            }
        }

        public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            m_LoadingBg.color = Color.clear;
            // Jumps any 2 s loading fade to its end, so it cannot keep changing the overlay's
            // alpha during the fade to black.
            m_CloseLoadingTweener.Complete();
            m_LoadingBg.raycastTarget = true;
            if (RightNow)
            {
                m_LoadingBg.color = Color.black;
                FinishCallBack?.Invoke();
            }
            else
            {
                // OnRewind replaces any earlier callback, and FinishCallBack runs when the
                // backwards fade reaches its start value.
                m_CloseBlackTweener.OnRewind(FinishCallBack);
                m_CloseBlackTweener.PlayBackwards();
            }
        }

        public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
        {
            m_CloseLoadingTweener.Complete();
            m_LoadingBg.raycastTarget = false;
            if (RightNow)
            {
                m_LoadingBg.color = Color.clear;
                FinishCallBack?.Invoke();
            }
            else
            {
                // OnComplete replaces the earlier callback, so only the most recent FinishCallBack
                // runs when the fade-out finishes.
                m_CloseBlackTweener.OnComplete(FinishCallBack);
                m_CloseBlackTweener.PlayForward();
            }
        }

        public void ShowPops(bool MaskEnable, Vector2 Size,Vector2 point)
        {
            // The close mask's enabled state shows whether a popup is already open, so calling
            // again while one is open does not replay the grow animation.
            if (m_PopCloseMask.enabled == false)
            {
                m_PopScaleTweener.Restart();
            }

            m_PopCloseMask.enabled = true;
            m_PopCutOutMask.enabled = m_PopFg.enabled = MaskEnable;

            if (MaskEnable)
            {
                m_PopPanel.sizeDelta = Size;
                m_PopFgTrans.sizeDelta = Size + new Vector2(80, 80);
            }
            else
            {
                m_PopFgTrans.sizeDelta = new Vector2(714, 394);
            }
            if (iphoneXMoveY > 0)
            {
                m_PopFgTrans.anchoredPosition = point + (new Vector2(0, iphoneXMoveY));
                m_PopPanel.anchoredPosition = point + (new Vector2(0, iphoneXMoveY));
            }
        }
        public void HidePops()
        {
            m_PopCloseMask.enabled = false;
            m_PopScaleTweener.Rewind();
        }

        public void Btn_ClosePop()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePop();
        }
        public void ShowHideBagForCommon(bool isShow)
        {
            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            bag.gameObject.SetActive(isShow);
             
            var common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            common.gameObject.SetActive(isShow);
             
        }
        #region 跳过回调
        /// <summary>
        /// Does nothing when no skip callback is set. If gold is short, it opens the gold warning
        /// and returns without running the callback; otherwise it runs the callback and then
        /// deducts the cost.
        /// </summary>
        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_SkipCallBack != null)
            {
                if (GameDataManager.Gold < m_SkipNum)
                {
               WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                  return;
                }
                m_SkipCallBack();
                GameDataManager.Gold -= m_SkipNum;
            }
        }       
        #endregion
        #region 重置回调
        public void Btn_Reset()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
               
            if (m_ResetCallBack != null)
            {
                m_ResetCallBack();
            }
        }
        #endregion
        public void ShowSkipBtn(int SkipNum, System.Action SkipCallBack)
        {
            m_SkipImage.gameObject.SetActive(true);
            m_SkipImage.enabled = m_SkipText.enabled = true;

            m_SkipCallBack = SkipCallBack;
            m_SkipNum = SkipNum;
            m_SkipText.text = SkipNum.ToString();
        }
        public void HideSkipBtn()
        {
            m_SkipImage.gameObject.SetActive(false);
            m_SkipImage.enabled = m_SkipText.enabled = false;

            // Clearing the callback makes a later Btn_Skip a no-op until ShowSkipBtn is called
            // again.
            m_SkipCallBack = null;
        }
        public void ShowResetBtn(System.Action resetCallBack)
        {
            m_ResetImage.gameObject.SetActive(true);
            m_ResetImage.enabled = true;

            m_ResetCallBack = resetCallBack;
        }
        public void HideReset()
        {
            m_ResetImage.gameObject.SetActive(false);
            m_ResetImage.enabled = false;
            m_ResetCallBack = null;
        }

        public void CloseBanner()
        {
        }

        public void SetScreenShake(System.Action action = null)
        {
            SetScreenShake(0.3f, action);
        }

        /// <summary>
        /// The same value is written as the camera's shake amount and used as the delay in seconds
        /// before the optional action runs; the default overload passes 0.3.
        /// </summary>
        public void SetScreenShake(float shake,System.Action action=null)
        {
            SoundManager.Instance.PlayEffect(SoundName.shake_e);
            m_cameraShake.shake = shake;
            CoroutineManager.Instance.DelayStart(m_cameraShake.shake, () =>
                {
                    action?.Invoke();
                });
        }
    }
}
