/*
 * Shows one shop button whose click grants gold through a reward window. Start finds the child
 * texts, fills the title and price, and hooks BuyProduct to the button. If a TimeText child
 * exists, the button becomes a limited offer. Start works out the seconds left in a four-hour
 * window since the stored install time, and Update counts them down, hiding the button when time
 * runs out or when the promotion is recorded as bought. pu and pv handle an IAPResult callback
 * with the same reward steps, but take the amount from BuyNum.
 */
using System;
using Stores;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class StoreItem : MonoBehaviour
    {
        private string m_NowBuyOrderId;

        public int productId;

        private Text mTitle;

        private Text mPrice;

        private Text mTimeText;

        private float m_TimeLeft;

        private void Start()
        {
            mTitle = transform.Find("bgImage/TitleText").gameObject.GetComponent<Text>();
            mPrice =transform.Find("bgImage/MoneyText").gameObject.GetComponent<Text>();
            // These are placeholder texts; LanguageTitle and RefreshPrice overwrite them at the
            // end of Start.
            mTitle.text = "10";
            mPrice.text = "视频领取";
            var tTrans = transform.Find("bgImage/TimeText");
            if (tTrans != null)
            {
                mTimeText = tTrans.gameObject.GetComponent<Text>();
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
                // A tick is 100 ns, so dividing by 10,000,000 gives whole seconds since a 1970
                // epoch taken in local time.
                long timeStamp = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
                long oldTimeStamp = long.Parse(GameDataManager.GetSetttingData("InstallTime", timeStamp.ToString()));
                // Four hours is 14,400 s. For example, an install 3,600 s ago leaves 10,800 s.
                m_TimeLeft = 60 * 60 * 4 - (timeStamp - oldTimeStamp);
                if (m_TimeLeft < 0 || GameDataManager.GetSetttingData("BuyPromotion", false) == true)
                {
                    gameObject.SetActive(false);
                }
            }
            gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
            LanguageTitle();
            RefreshPrice();
        }

        public void LanguageTitle()
        {
            var languageManager = LanguageManager.Instance;
            string tStr;
            tStr = languageManager.GetText("204");
            int mNum = IAPManager.Instance.GetBuyNumByID(productId);
            // The title must have been found by Start. The text under key 212 has [num] replaced
            // by the product's buy count.
            if (mTitle)
            {
                mTitle.text = LanguageManager.Instance.GetText("212").Replace("[num]", mNum.ToString());
            }

        }
        public void RefreshPrice()
        {
            // Product 1 is always hidden here after its price is set.
            mPrice.text = IAPManager.Instance.GetProdectPrice(productId);
            if (productId == 1)
            {
                gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (mTimeText != null && gameObject.activeInHierarchy)
            {
                // Time.realtimeSinceStartup counts from application launch. For example, 10,800 s
                // left at Start and 120 s of runtime give 10,680 s, shown as 02:58:00.
                int time = (int)(m_TimeLeft - Time.realtimeSinceStartup);

                // Both values are tested, so a zero or negative remainder hides the offer instead
                // of being formatted.
                if (m_TimeLeft > 0 && time > 0)
                {
                    TimeSpan ts = new TimeSpan(0, 0, 0, time);

                    mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", ts);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        void BuyProduct()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the current Android activity's showReward method through JNI before any reward
            // is granted.
            string str = jo.Call<string>("showReward", 0);

            double i_currencyAmount = IAPManager.Instance.GetProdectPriceDouble(productId);//浮动值
            Debug.Log("购买 i_currencyAmount" + i_currencyAmount);
            string orderId = "商品_" + productId;          //订单号
            // Products 2 and 1 each save their own promotion flag and hide this button.
            if (productId == 2)
            {
                GameDataManager.SaveSetting("BuyPromotion", "1");
                gameObject.SetActive(false);
            }
            else if (productId == 1)
            {
                GameDataManager.SaveSetting("BuyFirstPromotion", "1");
                gameObject.SetActive(false);
            }
            // The gold amount here is fixed at 10; pu and pv take it from the IAPResult instead.
            int resultInt = 10;

            Debug.LogError("------购买成功-------" + resultInt);

                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(resultInt);

            GameDataManager.IsBuyAd = true;
            AdUtil.IsBuyAd = true;
        }
        /// <summary>
        /// On success, the order id held in m_NowBuyOrderId is reported to TDGAVirtualCurrency as
        /// charged; on failure, only an error is logged.
        /// </summary>
        void pu(bool isSuss, IAPResult iAPResult)
        {
            if (isSuss)
            {
                if (productId == 2)
                {
                    GameDataManager.SaveSetting("BuyPromotion", "1");
                    gameObject.SetActive(false);
                }
                else if (productId == 1)
                {
                    GameDataManager.SaveSetting("BuyFirstPromotion", "1");
                    gameObject.SetActive(false);
                }
                int resultInt = iAPResult.BuyNum;

                Debug.LogError("------购买成功-------" + resultInt);

                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(resultInt);

                GameDataManager.IsBuyAd = true;
                AdUtil.IsBuyAd = true;
                TDGAVirtualCurrency.OnChargeSuccess(m_NowBuyOrderId);
            }
            else
            {
                Debug.LogError("购买失败!");
            }
        }
        void pv(bool isSuss, IAPResult iAPResult)
        {
            if (isSuss)
            {
                if (productId == 2)
                {
                    GameDataManager.SaveSetting("BuyPromotion", "1");
                    gameObject.SetActive(false);
                }
                else if (productId == 1)
                {
                    GameDataManager.SaveSetting("BuyFirstPromotion", "1");
                    gameObject.SetActive(false);
                }
                int resultInt = iAPResult.BuyNum;

                Debug.LogError("------购买成功-------" + resultInt);
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(resultInt);

                GameDataManager.IsBuyAd = true;
                AdUtil.IsBuyAd = true;
                TDGAVirtualCurrency.OnChargeSuccess(m_NowBuyOrderId);
            }
            else
            {
                Debug.LogError("购买失败!");
            }
        }
    }
}
