/*
 * Drives the in-game overlay window: a spinning tap effect wherever a press misses the UI, a
 * magnifier hint that plays once a 60-second countdown runs out, skip and reset buttons whose
 * actions come from callers, a gold counter, and buttons that open other windows. Init must run
 * before Update or any show, play or stop method, because it builds the two reusable DOTween
 * sequences those methods restart or complete. The hint countdown is a small state machine shared
 * by Update, StopTipsAnimation, PlayTipsAnimation and the hint sequence's final callback, through
 * m_tipsAttackTimer and m_isShowTipAnimation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 此界面为游戏主界面的ui界面,及游戏中点击障碍物时的提示界面
    /// </summary>
    public class Window_Common : WindowBase
    {
        [Header("跳过按钮")]
        public Image m_SkipImage;

        [Header("任务名称")]
        public Text m_MissionNameText;

        [Header("跳过消息")]
        public Text m_SkipText;

        [Header("点击特效")]
        public RectTransform m_ClickEffectTrans;

        private Sequence m_ClickTweener;

        private string m_MissionNameID;

        private Action m_SkipCallBack;

        /// <summary>
        /// Gold price of a skip, set by ShowSkipBtn; Btn_Skip compares it with GameDataManager.Gold
        /// and then subtracts it.
        /// </summary>
        private int m_SkipNum;

        [Header("重置按钮")]
        public Image m_ResetImage;

        private Action m_ResetCallBack;

        [Header("总金币")]
        public Text m_GoldText;

        //屏保相关
        private float m_tipsAttackTimer;//过多久播放
        private float m_tipsInterWaitTime;//屏保用的

        /// <summary>
        /// While true, Update skips the countdown, so this guards against restarting the hint every
        /// frame while it plays, and pauses the countdown after StopTipsAnimation.
        /// </summary>
        private bool m_isShowTipAnimation;

        private Sequence m_tipsSequence;//屏保动画sequence


        [Header("屏保动画")]
        public Image m_magnifierImage;

        public GameObject m_LuckyObj;

        public Button m_BtnFreeGold;
        public Sprite[] m_freeSprite;
        public Image m_FreeGoldImage;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            ResetTipsInterstitialTime();

            // AutoKill is off so the same sequence can be restarted on every tap; it spins the
            // effect one full turn in 0.5s while, from 0.1s, scaling it to zero and fading it out.
            m_ClickTweener = DOTween.Sequence().Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                            .Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f))
                            .Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f))
                          .SetAutoKill(false);
            // Jumping to the end at once leaves the effect scaled to zero and transparent, so
            // nothing shows until the first tap restarts it.
            m_ClickTweener.Complete();
            //屏保

            float shakeTime = 0.1f;
            float shakeAngle = 20;
            m_tipsSequence = DOTween.Sequence();
            // Each of the 3 rounds lasts 1.5s (0.3s grow, five 0.1s turns, 0.2s shrink, 0.5s
            // pause), 4.5s in total; the turns add +20, -20, +20, -20 and 0 degrees, so the
            // magnifier ends at its starting angle.
            for (int i = 0; i < 3; i++)
            {
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DORotate(new Vector3(0, 0, shakeAngle), shakeTime, RotateMode.LocalAxisAdd));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DORotate(new Vector3(0, 0, -shakeAngle), shakeTime, RotateMode.LocalAxisAdd));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DORotate(new Vector3(0, 0, shakeAngle), shakeTime, RotateMode.LocalAxisAdd));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DORotate(new Vector3(0, 0, -shakeAngle), shakeTime, RotateMode.LocalAxisAdd));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DORotate(new Vector3(0, 0, 0), shakeTime, RotateMode.LocalAxisAdd));
                m_tipsSequence.Append(m_magnifierImage.rectTransform.DOScale(Vector3.one, 0.2f));
                m_tipsSequence.AppendInterval(0.5f);
            }
            // When the hint finishes it re-arms the 60-second countdown and clears the flag, so
            // the hint repeats every 60 seconds plus its own 4.5s unless stopped.
            m_tipsSequence.AppendCallback(() =>
            {
                ResetTipsInterstitialTime();
                m_isShowTipAnimation = false;
            });
            m_tipsSequence.SetAutoKill(false);
            m_tipsSequence.Complete();
            //UI显示隐藏
            HideSkipBtn();
            HideReset();
            RefreshToalGold();

            //多语言按嘿按钮
            if (GameDataManager.AdCount >= 15)
            {
                m_BtnFreeGold.gameObject.SetActive(false);
            }
            else
            {
                RefreshLanguageText();
            }

          
        }

        /// <summary>
        /// 重置屏保计时
        /// </summary>
        private void ResetTipsInterstitialTime()
        {
            // For example, a reset at Time.time 10 sets the deadline to 70, and the hint starts on
            // the first frame after 70.
            m_tipsAttackTimer = Time.time + 60 * 1;
        }



        /// <summary>
        /// Forces the hint to its end state and sets the flag, which freezes the countdown in
        /// Update until PlayTipsAnimation clears it.
        /// </summary>
        public void StopTipsAnimation()
        {
            m_tipsSequence.Complete();
            m_isShowTipAnimation = true;
        }

        /// <summary>
        /// Does not start the hint itself: it ends any running hint, then re-arms the 60-second
        /// countdown and lets Update resume checking it.
        /// </summary>
        public void PlayTipsAnimation()
        {
            Debug.Log("2020---Welrolio--Window_Common--PlayTipsAnimation-----1");
            m_tipsSequence.Complete();
            Debug.Log("2020---Welrolio--Window_Common--PlayTipsAnimation-----2");
            ResetTipsInterstitialTime();
            Debug.Log("2020---Welrolio--Window_Common--PlayTipsAnimation-----3");
            m_isShowTipAnimation = false;
        }



        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ShowClickEffect();
            }

            if (m_isShowTipAnimation == false)
            {

                // Remaining seconds until the hint; it turns negative once the deadline passes.
                m_tipsInterWaitTime = m_tipsAttackTimer - Time.time;

                if (m_tipsInterWaitTime < 0)
                {
                    ///1分种没点 就倒计时
                    m_tipsInterWaitTime = 0;
                    m_tipsAttackTimer = 0;

                    m_isShowTipAnimation = true;
                    ShowTipAnimation();
                }
            }
        }

        public void ShowClickEffect()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            // Any UI graphic under the pointer suppresses the effect, so taps on buttons and
            // panels show no spin.
            UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, results);
            if (results.Count > 0)
            {
                return;
            }
            // The effect is moved to the world point under the pointer before the sequence replays
            // from the start.
            m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_ClickTweener.Restart();
        }

        /// <summary>
        /// 屏保动画
        /// </summary>
        private void ShowTipAnimation()
        {
            m_tipsSequence.Restart();
        }

        public void RefreshName(MissionBase Mission)
        {
        }

        public void RefreshLanguageText()
        {
            // The sprite array is indexed 0 for English, 1 for Portuguese and 2 for every other
            // language, so it needs at least three entries.
            if (GameDataManager.Language == XLua.LanguageType.ENGLISH)
            {
                m_FreeGoldImage.sprite = m_freeSprite[0];
            }
            else if (GameDataManager.Language == XLua.LanguageType.PORTUGUESE)
            {
                m_FreeGoldImage.sprite = m_freeSprite[1];
            }
            else
            {
                m_FreeGoldImage.sprite = m_freeSprite[2];
            }
        }

        /// <summary>
        /// The count shown on the button is the same number later charged in gold by Btn_Skip.
        /// </summary>
        public void ShowSkipBtn(int SkipNum, Action SkipCallBack)
        {
            m_SkipImage.gameObject.SetActive(true);
            m_SkipText.gameObject.SetActive(true);
            m_SkipCallBack = SkipCallBack;
            m_SkipNum = SkipNum;
            m_SkipText.text = SkipNum.ToString();
        }

        public void HideSkipBtn()
        {
            m_SkipImage.gameObject.SetActive(false);
            m_SkipText.gameObject.SetActive(false);
            // Clearing the callback makes Btn_Skip a no-op; m_SkipNum keeps its old value until
            // the next ShowSkipBtn.
            m_SkipCallBack = null;
        }

        public void ShowResetBtn(Action resetCallBack)
        {
            m_ResetImage.gameObject.SetActive(true);
            m_ResetCallBack = resetCallBack;
        }

        public void HideReset()
        {
            m_ResetImage.gameObject.SetActive(false);
            m_ResetCallBack = null;
        }

        public void Btn_Help()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }


        public void Btn_Skip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            if (m_SkipCallBack != null)
            {
                // For example, with 5 gold and a skip price of 10, the gold-shortage window opens
                // and neither the callback nor the deduction runs.
                if (GameDataManager.Gold < m_SkipNum)
                {
                    var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                    window.ShowGoldNotEnough();
                    return;
                }

                // The caller's skip action runs first and the price is deducted afterwards; with
                // 10 gold and a price of 10, the balance ends at 0.
                m_SkipCallBack();
                GameDataManager.Gold -= m_SkipNum;
            }
        }

        public void Btn_Reset()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            if (m_ResetCallBack != null)
            {
                m_ResetCallBack();
            }
        }

        /// <summary>
        /// Toggles only the two button images; the skip count text and the stored callbacks stay as
        /// they are, so Btn_Skip and Btn_Reset still act on whatever callbacks were last set.
        /// </summary>
        public void BtnSkiipRestActive(bool isActive)
        {
            m_SkipImage.gameObject.SetActive(isActive);
            m_ResetImage.gameObject.SetActive(isActive);
        }

        public void Btn_BackToStart()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
        }


        public void Btn_PanelClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            MissionManager.Instance.ClosePanel();
        }

        public void Btn_PopClose()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            MissionManager.Instance.ClosePop();
        }


        public void Btn_FreeGold()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            // Opens the shared confirmation window in its ad-confirm mode, passing 1 to it.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
        }

        public void Btn_GoStore()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_Lucky()
        {
        }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
        }


        /// <summary>
        /// Reads the balance once; the label changes only when this method is called again.
        /// </summary>
        public void RefreshToalGold()
        {
            m_GoldText.text = GameDataManager.Gold.ToString();
        }

        public void GoBack()
        {
            GameDataManager.DeleteLasetData();
        }

    }
}
