/*
 * Drives one reusable confirm or notice dialog with two layouts: a single OK button or a
 * Yes/Cancel pair. The Show methods fill the title and content and pick a layout through OpenCWOk
 * or OpenCWYesNo, which clear both stored callbacks, and only afterwards assign the callbacks, so
 * that order must be kept. A button click plays a sound, closes the dialog and then runs the
 * stored callback, which is how gold is spent or granted, ads and links are opened and other
 * windows are chained. One branch of the ad offer shows a gift-bag countdown that Update refreshes
 * about once per second until Close turns it off.
 */
namespace Welrolio
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_CW : WindowBase
    {
        public Text m_CWTitleText;
        public Text m_CWContent;
        public Text m_CWOKText;
        public Text m_CWYesText;
        public Text m_CWNoText;
        public GameObject m_CWYNGo;
        public GameObject m_CWOkGo;
        public RectTransform m_MaskTrans;
        /// <summary>
        /// Run by Btn_CWYes after closing. It is a multicast delegate, so delegates combined with
        /// += run in the order they were added.
        /// </summary>
        private Action m_YesCallback;
        /// <summary>
        /// Run by Btn_CWCancel. Only ShowCongratulation and DeleteGameSave give it a value here,
        /// and the layout helpers reset it to null.
        /// </summary>
        private Action m_CancelCallback;
        /// <summary>
        /// True while the gift-bag countdown is on screen. ShowADConfirm sets it and Close clears
        /// it.
        /// </summary>
        private bool m_isUpdate;
        /// <summary>
        /// The Time.time at which Update next refreshes the countdown. A value of 0 means refresh
        /// on this frame.
        /// </summary>
        private float attackTimer;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // Stretches the mask to the full screen size so it covers everything behind the
            // dialog.
            this.m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        public void Btn_CWYes()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Closing comes before the callback, so a callback that opens another dialog, such as
            // the gold-shortage notice from ShowSkipConfirm, runs after this one is already
            // closed.
            this.Close();
            if (this.m_YesCallback != null)
            {
                this.m_YesCallback();
            }
        }


        public void Btn_CWCancel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            this.Close();
            if (this.m_CancelCallback != null)
            {
                this.m_CancelCallback();
            }
        }

        private void Update()
        {
            if (this.m_isUpdate)
            {
                // Worked case: on the first frame attackTimer is 0, so the text refreshes at once
                // and attackTimer becomes, say, 11.2 at Time.time 10.2. Once Time.time passes
                // 11.2, waitTime turns negative, the timer resets to 0 and the text refreshes
                // again, which gives roughly one update per second.
                float waitTime = this.attackTimer - Time.time;
                if (waitTime < 0f)
                {
                    this.attackTimer = 0f;
                }
                if (this.attackTimer == 0f)
                {
                    this.UpdateTime();
                    this.attackTimer = Time.time + 1f;
                }
            }
        }

        private void UpdateTime()
        {
            // The setting holds an end moment in seconds since 1970 as text, and long.Parse throws
            // unless that text is an integer.
            if (GameDataManager.GetSetttingData("GiftBagTime", false))
            {
                string giftBagTime = GameDataManager.GetSetttingData("GiftBagTime", string.Empty);
                long endTime = long.Parse(giftBagTime);
                // The 1970 epoch is converted to local time and subtracted from local now, so
                // nowTime is in the same seconds-since-1970 scale as endTime.
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                long nowTime = (DateTime.Now.Ticks - dtStart.Ticks) / TimeSpan.TicksPerSecond;
                // Worked number: 3725 seconds left shows 01:02:05, and exactly 0 shows 00:00:00. A
                // past end time leaves the previous text in place.
                if ((endTime - nowTime) >= 0L)
                {
                    TimeSpan span = new TimeSpan(0, 0, 0, (int) (endTime - nowTime));
                    // The hh specifier takes the hours component of the span (0 to 23), so whole
                    // days are not shown.
                    string timeLeft = string.Format("{0:hh\\:mm\\:ss}", span);
                    this.m_CWContent.text = LanguageManager.Instance.GetText("560").Replace("[num]", timeLeft);
                }
            }
        }

        public override void Close()
        {
            Debug.Log("2020----Window_CW--Close---");
            // Stops the countdown refresh so Update no longer rewrites the content once the window
            // is closed.
            this.m_isUpdate = false;
            base.Close();
        }

        /// <summary>
        /// Shows only the OK group with its default label and clears both callbacks. A caller that
        /// relabels the button or sets callbacks must do so after this call.
        /// </summary>
        private void OpenCWOk()
        {
            Debug.Log("2020----Window_CW--OpenCWOk---");
            this.m_CWOKText.SetText( TextID.BtnYes);
            this.m_CWOkGo.SetActive(true);
            this.m_CWYNGo.SetActive(false);
            this.m_CancelCallback = null;
            this.m_YesCallback = null;
        }

        /// <summary>
        /// Shows only the Yes/Cancel group with default labels and clears both callbacks, so
        /// callbacks must be set after this call.
        /// </summary>
        private void OpenCWYesNo()
        {
            this.m_CWYesText.SetText( TextID.BtnYes);
            this.m_CWNoText.SetText( TextID.BtnCancel);
            this.m_CWOkGo.SetActive(false);
            this.m_CWYNGo.SetActive(true);
            this.m_CancelCallback = null;
            this.m_YesCallback = null;
        }

        public void ShowConnectionFailed()
        {
            this.m_CWTitleText.SetText( TextID.ConnectionFailedTitle);
            this.m_CWContent.SetText( TextID.ConnectionFailedContent);
            UIRoot.Instance.CloseLoading(false);
            this.OpenCWOk();
        }

        public void ShowCongratulation(Action selectFinishCallBack)
        {
            this.m_CWTitleText.SetText( TextID.CongratulationTitle);
            this.m_CWContent.SetText( TextID.CongratulationContent);
            this.OpenCWYesNo();
            this.m_YesCallback = delegate {
                Application.OpenURL(AppConst.LikeUrl);
            };
            this.m_CancelCallback = delegate {
                GameManager.Instance.BackToStart();
            };
            // Resulting order: Cancel runs BackToStart and then selectFinishCallBack. Yes opens
            // AppConst.LikeUrl and then runs that same cancel chain, so both buttons end at the
            // start screen.
            this.m_CancelCallback += selectFinishCallBack;
            this.m_YesCallback += this.m_CancelCallback;
        }

        public void ShowUseGoldConfirm(int ConsumeNum, Action YesCallback)
        {
            // The check is inclusive. With 50 gold, a cost of 50 asks for confirmation, while 51
            // goes to the shortage notice.
            if (ConsumeNum > GameDataManager.Gold)
            {
                this.ShowGoldNotEnough();
            }
            else
            {
                this.m_CWTitleText.text = string.Empty;
                this.m_CWContent.text = LanguageManager.Instance.GetText("105").Replace("[consume]", ConsumeNum.ToString());
                this.OpenCWYesNo();
                // Yes runs the caller's callback first and then deducts, e.g. 50 gold minus 30
                // leaves 20. If YesCallback is null, combining leaves only the deduction.
                this.m_YesCallback = YesCallback;
                this.m_YesCallback += delegate {
                    GameDataManager.Gold -= ConsumeNum;
                };
            }
        }

        public void ShowGoldNotEnough()
        {
            this.m_CWTitleText.text = string.Empty;
            this.m_CWContent.SetText( TextID.GoldNotEnough);
            this.OpenCWOk();
            // OK closes the already-bought tip if it is open, then opens the store.
            this.m_YesCallback = delegate {
                Window_AlreadyBuyTip window = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
                if (window != null)
                {
                    window.Close();
                }
                WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            };
            // Relabelled after OpenCWOk, because OpenCWOk sets the OK label to BtnYes.
            this.m_CWOKText.SetText( TextID.BtnGetGold);
        }

        public void ShowRewardGold(int Num)
        {
            // Gold is added as soon as the notice is shown, not on click. The store window result
            // below is used without a null check, so that window must be obtainable.
            GameDataManager.Gold += Num;
            Window_Store window = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            window.m_GoldCount.text = GameDataManager.Gold.ToString();
            this.m_CWTitleText.SetText( TextID.CongratulationTitle);
            this.m_CWContent.text = LanguageManager.Instance.GetText("110").Replace("[num]", Num.ToString());
            this.OpenCWOk();
        }

        public void ShowADConfirm(int Num)
        {
            Debug.Log("GameDataManager.AdCount" + GameDataManager.AdCount);
            if (GameDataManager.GetSetttingData("GiftBagTime", false))
            {
                string giftBagTime = GameDataManager.GetSetttingData("GiftBagTime", string.Empty);
                long endTime = long.Parse(giftBagTime);
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                long nowTime = (DateTime.Now.Ticks - dtStart.Ticks) / TimeSpan.TicksPerSecond;
                // Uses a strict > 0, whereas UpdateTime still shows a countdown at exactly 0
                // seconds.
                if ((endTime - nowTime) > 0L)
                {
                    TimeSpan span = new TimeSpan(0, 0, 0, (int) (endTime - nowTime));
                    string timeLeft = string.Format("{0:hh\\:mm\\:ss}", span);
                    this.m_CWTitleText.text = string.Empty;
                    this.m_CWContent.text = LanguageManager.Instance.GetText("560").Replace("[num]", timeLeft);
                    this.OpenCWOk();
                    this.m_YesCallback = this.m_CancelCallback;
                    // Starts the per-second countdown refresh in Update; Close turns it off.
                    this.m_isUpdate = true;
                    return;
                }
                // An end time that has passed is cleared and the ad offer below is shown instead.
                GameDataManager.SaveSetting("GiftBagTime", string.Empty);
            }
            Debug.Log("GameDataManager.AdCount--------111111111");
            this.m_CWTitleText.SetText( TextID.TrapedTitle);
            this.m_CWContent.text = LanguageManager.Instance.GetText("106").Replace("[num]", Num.ToString());
            this.OpenCWYesNo();
            Debug.Log("GameDataManager.AdCount--------22222222222");
            // Yes calls fullVideo with 0 on the current Android activity through JNI. Right after
            // that call returns, it adds Num gold, counts the ad, refreshes the store's gold label
            // if the store window exists, shows floating text and sends the analytics events.
            this.m_YesCallback = delegate {
                new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("fullVideo", 0);
                GameDataManager.Gold += Num;
                GameDataManager.AdCount++;
                Debug.Log("=========admob gg2================");
                Window_Store window = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                if (window)
                {
                    window.m_GoldCount.text = GameDataManager.Gold.ToString();
                }
                Debug.Log("=========admob gg3================");
                UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText("110").Replace("[num]", Num.ToString()), true);
                Debug.Log("=========admob gg4================");
                TDGAVirtualCurrency.OnReward(1.0, "看广告获得金币");
                string eventId = "激励广告送金币";
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Get", "激励广告送金币");
                TalkingDataGA.OnEvent(eventId, param);
                // Worked: when AdCount goes from 4 to 5 or from 9 to 10, a gift-bag time is saved,
                // so the next ShowADConfirm shows the countdown. Going from 14 to 15 hides the
                // free-gold buttons in the store and common windows and saves nothing, because the
                // >= 15 test is checked first.
                if (GameDataManager.AdCount >= 15)
                {
                    if (window)
                    {
                       window.HideFreeGold();
                    }
                    Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                    if (common)
                    {
                        common.m_BtnFreeGold.gameObject.SetActive(false);
                    }
                }
                else if ((GameDataManager.AdCount % 5) == 0 && GameDataManager.AdCount > 0)
                {
                    GameDataManager.SaveGiftBagTime();
                } 
            };
        }

        public void ShowAppraiseConfirm(int Num)
        {
            this.m_CWTitleText.text = string.Empty;
            this.m_CWContent.text = LanguageManager.Instance.GetText("118").Replace("[num]", Num.ToString());
            this.OpenCWYesNo();
            // On Yes the rating flag is set at once, but gold arrives only when the DelayStart(5,
            // ...) action runs. That delayed action uses the store window without a null check.
            this.m_YesCallback = delegate {
                TDGAVirtualCurrency.OnReward(2.0, "评价获得金币");
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Get", "评价送金币");
                TalkingDataGA.OnEvent("评价送金币", param);
                Application.OpenURL(AppConst.LikeUrl);
                GameDataManager.IsAppraise = true;
                CoroutineManager.Instance.DelayStart(5, delegate {
                    GameDataManager.Gold += Num;
                    Window_Store window = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                    window.m_GoldCount.text = GameDataManager.Gold.ToString();
                    window.HideAppraise();
                    UIRoot.Instance.ShowFloatingText(LanguageManager.Instance.GetText("110").Replace("[num]", Num.ToString()), true);
                });
            };
        }

        public void ShowAdEnough()
        {
            this.m_CWTitleText.text = string.Empty;
            this.m_CWContent.SetText( TextID.AdEnough);
            this.OpenCWOk();
        }

        public void ShowAdNotReady()
        {
            this.m_CWTitleText.text = string.Empty;
            this.m_CWContent.SetText( TextID.AdNotReady);
            this.OpenCWOk();
        }

        public void ShowDeleteSave(Window_Start Window)
        {
            this.m_CWContent.SetText( TextID.DeleteSaveContent);
            this.m_CWTitleText.text = string.Empty;
            this.OpenCWYesNo();
            // Yes asks the given start window to delete its save.
            this.m_YesCallback = delegate {
                Window.DeleteSave();
            };
        }

        public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
        {
            // Gold is checked when Yes is pressed, not when the dialog opens. With 10 gold and a
            // cost of 20, Yes opens the shortage notice and spends nothing. Otherwise the callback
            // runs and then the cost is deducted.
            this.m_CWTitleText.text = string.Empty;
            this.m_CWContent.text = LanguageManager.Instance.GetText("109").Replace("[consume]", ConsumeNum.ToString());
            this.OpenCWYesNo();
            // Relabelled after OpenCWYesNo, which would otherwise reset it.
            this.m_CWYesText.SetText( TextID.BtnSkip);
            this.m_YesCallback = delegate {
                if (GameDataManager.Gold < ConsumeNum)
                {
                    // This dialog is already closed by Btn_CWYes, so the notice is opened through
                    // WindowManager.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                }
                else
                {
                    YesCallback();
                    GameDataManager.Gold -= ConsumeNum;
                }
            };
        }

        public void ConfirmChooseBird(Action birdBack)
        {
            this.m_CWTitleText.SetText( TextID.TipTitle);
            this.m_CWContent.SetText( TextID.BtnConfirmBird);
            this.OpenCWYesNo();
            // Yes runs birdBack. Cancel only closes, since OpenCWYesNo left the cancel callback
            // null.
            this.m_YesCallback = birdBack;
        }

        public void ShowSkipIllustration(Action skipCallBack)
        {
            this.m_CWTitleText.SetText( TextID.TipTitle);
            this.m_CWContent.SetText( TextID.BtnBackToSkip);
            this.OpenCWYesNo();
            this.m_YesCallback = skipCallBack;
        }

        public void ShowPrisonBreak(Action skipCallBack)
        {
            this.m_CWTitleText.text = string.Empty;
            // Sets literal content text rather than looking up a text id.
            this.m_CWContent.text = "是否现在需要越狱！";
            this.OpenCWYesNo();
            this.m_YesCallback = skipCallBack;
        }

        public void ShowGameOver()
        {
            this.m_CWTitleText.SetText( TextID.CongratulationTitle);
            // Content and OK label come from the raw text ids "600" and "602". The label is set
            // after OpenCWOk so it is not reset, and OK returns to the start screen.
            this.m_CWContent.SetText( "600");
            this.OpenCWOk();
            this.m_CWOKText.SetText( "602");
            this.m_YesCallback = delegate {
                GameManager.Instance.BackToStart();
            };
        }

        public void DeleteGameSave(Action yesCallBack, Action noCallBack)
        {
            this.m_CWTitleText.SetText( TextID.TipTitle);
            this.m_CWContent.SetText( "558");
            this.OpenCWYesNo();
            this.m_YesCallback = yesCallBack;
            // The caller supplies both callbacks, so Cancel here can run code of its own.
            this.m_CancelCallback = noCallBack;
        }
    }
}
