/*
 * Store window that shows the gold count, localised titles, a free-gold button and an appraise
 * button, and handles purchase results. Init records the window's anchored position shifted by
 * UIRoot's iphoneXMoveY offset. Each Open puts the window back at that position, refreshes gold
 * and texts and decides which buttons to show. The free-gold and appraise buttons open confirm
 * dialogs in Window_CW, and BuyPuoductCall records promotion purchases, shows the reward and sets
 * the IsBuyAd flags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class Window_Store : WindowBase
    {
        public Text m_TitleText;
        public Text m_GoldCount;
        public Text m_BtnAppraiseText;
        public Text m_BtnFreeGoldText;
        public Text[] m_ProductTitleText;
        public Text[] m_ProductPriceText;
        public RectTransform m_MaskTrans;

        int m_NowLanguage;
        float m_TimeLeft = 0.0f;

        public Button m_BtnFreeGold;
        public Button m_BtnAprise;
        public Text m_apriseText;
        /// <summary>
        /// Anchored position restored on every Open: the position at Init with UIRoot.iphoneXMoveY
        /// added to y.
        /// </summary>
        Vector2 initPos;
        public StoreItem[] m_storeItem;

        private void Update()
        {
        }

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            RectTransform rect = this.transform as RectTransform;
            initPos = rect.anchoredPosition;
            initPos.y += UIRoot.Instance.iphoneXMoveY;

            // Looks up the appraise label by child path, so this replaces whatever was assigned to
            // m_apriseText.
            m_apriseText = m_BtnAprise.transform.Find("bgImage/TitleText").gameObject.GetComponent<Text>();
        }

        public override void Open()
        {
            base.Open();
            m_GoldCount.text = GameDataManager.Gold.ToString();
            RefreshLanguage();
            RefreshPrice();
            // The appraise button starts hidden and is shown only while the game is not yet
            // appraised and the operation flag AlRoomUseWorkshopKey is set.
            m_BtnAprise.gameObject.SetActive(false);
            if (!GameDataManager.IsAppraise && GameDataManager.GetOpreationData("AlRoomUseWorkshopKey"))
            {
                m_BtnAprise.gameObject.SetActive(true);
            }
            // Once AdCount reaches 15 the free-gold button is hidden, and Open never shows it
            // again.
            if (GameDataManager.AdCount >= 15)
            {
                HideFreeGold();
            }
            (this.transform as RectTransform).anchoredPosition = initPos;
        }

        public void RefreshLanguage()
        {
            // Skips relabelling when the language matches the cached one; m_NowLanguage starts at
            // 0, so the first Open always relabels unless the language is 0.
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            string title = LanguageManager.Instance.GetText("204");
            m_TitleText.SetText(TextID.StoreTitle);
            m_BtnFreeGoldText.SetText(TextID.BtnFreeGold);
            m_BtnAppraiseText.SetText(TextID.BtnAppraise);
            m_NowLanguage = GameDataManager.Language;
            // Fills the [num] placeholder of text 212 with 2.
            m_apriseText.text = LanguageManager.Instance.GetText("212").Replace("[num]", "2");

            for (int i = 0; i < m_storeItem.Length; i++)
            {
                m_storeItem[i].LanguageTitle();
            }
        }

        public void RefreshPrice()
        {
        }

        public void HideFreeGold()
        {
            m_BtnFreeGold.gameObject.SetActive(false);
        }

        public void HideAppraise()
        {
            m_BtnAprise.gameObject.SetActive(false);
        }

        public void Btn_FreeGold()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);
        }

        public void Btn_Appraise()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(2);
        }

        public void addGold()
        {
            GameDataManager.Gold += 100;
        }

        public void Btn_DeleteInfos()
        {
            GameDataManager.DeleteSave();
        }
        public void BuyPuoductCall(int productId, IAPResult iAPResult)
        {
            // Product 2 sets the BuyPromotion flag and product 1 sets BuyFirstPromotion; other ids
            // only get the reward.
            if (productId == 2)
            {
                GameDataManager.SaveSetting("BuyPromotion", "1");
            }
            else if(productId == 1)
            {
                GameDataManager.SaveSetting("BuyFirstPromotion", "1");
            }
            Debug.LogError("------购买成功-------"+ iAPResult.BuyNum);
            int num = iAPResult.BuyNum;
            // Shows the reward for the bought amount, then sets IsBuyAd in both GameDataManager
            // and AdUtil for every product.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(num);
            GameDataManager.IsBuyAd = true;
            AdUtil.IsBuyAd = true;
        }
    }
}
