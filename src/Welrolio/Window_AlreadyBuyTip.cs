/*
 * Shows the hint pictures the player has unlocked and sells the next locked one for gold. EnterTip
 * rebuilds imageStrList from the unlocked entries of GameDataManager.tipData.tipConsume and picks
 * the first unfinished one to show. The previous and next buttons move nowIndex through that list.
 * Pressing next past the end buys the hint returned by CheckBuy, saves tip data and appends the
 * new picture. Open stops the tips animation on Window_Common, and Close restarts it and resets
 * the shared list state. A separate first-buy flow, EnterFirstTip and OnBtnBuyPuzzles, prices the
 * next locked hint for the current mission.
 */
using DataBase;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Welrolio
{
    public class Window_AlreadyBuyTip : WindowBase
    {
        public Image m_TipsPanelCloseButton;
        public Image m_yesGoldImage;
        public Text m_freeText;
        public Image m_TipImage;
        public RectTransform m_TipImageConent;
        public Image m_BtnPreImage;
        public Image m_BtnNextImage;
        public Text m_PicName;
        public Image m_MaskImage;
        public GameObject m_NextBuyImage;
        public Text m_NextTipGold;
        public Text m_TotalGoldText;
        private GameObject tipPanel;
        public GameObject noHintPanel;
        public Text m_noHintTitle;
        public Text m_useGold;
        private GameObject firstBuyPanel;
        public Text firstCcontentText;
        public Text m_firstBuyBtnText;
        private AspectRatioFitter m_AspectRatioFitter;
        /// <summary>
        /// Position in imageStrList of the picture on screen; it can be -1 after stepping back past
        /// the start, or equal to Count when the next press means "buy".
        /// </summary>
        private int nowIndex = 0;
        private List<TipsInfo> nowTipsInfo;
        /// <summary>
        /// Counts every tipConsume entry read by EnterTip, locked or not.
        /// </summary>
        private int infoCount = 0;
        private Vector2 initPos;
        public Image m_completedImage;//是否已完成

        public Text m_showTipsText;//显示提示内容

        public Window_AlreadyBuyTip()
        {
        }

        void Awake()
        {
            // Stores the window's anchored position moved by the device's iphoneXMoveY offset.
            RectTransform trans = (RectTransform)transform;
            initPos = trans.anchoredPosition;
            initPos.y += UIRoot.Instance.iphoneXMoveY;

            // Both panels are looked up by child name and start hidden, so ShowType decides which
            // one appears.
            tipPanel = transform.Find("TipsPanel").gameObject;
            firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(false);
            noHintPanel.SetActive(false);
            m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
            m_useGold.text = GameDataManager.Gold.ToString();
        }

        public override void Init(WindowName Name)
        {
            base.Init(Name);
        }

        public override void Close()
        {
            // State is cleared after base.Close so the next Open rebuilds the list from saved tip
            // data.
            base.Close();
            nowIndex = 0;
            infoCount = 0;
            nowTipsInfo = null;
            imageStrList.Clear();
            Window_Common winCom = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (winCom)
            {
                winCom.PlayTipsAnimation();
            }
            // Each close starts chat "10096" on Window_Chat.
            Window_Chat.ChargeStartChat("10096", null, true);
        }

        /// <summary>
        /// Both branches show the tips panel and call EnterTip, whether or not any tip is already
        /// unlocked.
        /// </summary>
        private void ShowType()
        {
            bool isUnlock = false;
            List<TipsInfo> info = GameDataManager.tipData.tipConsume;
            for (int i = 0; i < info.Count; i++)
            {
                if (info[i].unlock == true)
                {
                    isUnlock = true;
                    break;
                }
            }
            if (isUnlock)
            {
                tipPanel.SetActive(true);
                firstBuyPanel.SetActive(false);

                EnterTip();
            }
            else
            {
                tipPanel.SetActive(true);
                firstBuyPanel.SetActive(false);

                EnterTip();
            }
        }

        /// <summary>
        /// Tip IDs as strings in tipConsume order, holding only unlocked tips; ShowImage parses
        /// them back to int.
        /// </summary>
        private List<string> imageStrList = new List<string>();
        /// <summary>
        /// Chooses the first picture to show and the button states. For example, with unlocked tips
        /// A, B, C where A and B meet all conditions and C does not, showIndex becomes 2, the last
        /// entry. The view then shows C with the previous button and a buy offer. When every
        /// unlocked tip is complete, showIndex stays -1 and the last picture is shown. When nothing
        /// is unlocked, the window closes.
        /// </summary>
        private void EnterTip()
        {
            m_NextBuyImage.SetActive(false);
            infoCount = 0;
            imageStrList.Clear();
            List<TipsInfo> info = GameDataManager.tipData.tipConsume;
            nowTipsInfo = info;
            if (info != null)
            {
                for (int i = 0; i < info.Count; i++)
                {
                    if (info[i].unlock)
                    {
                        imageStrList.Add(info[i].ID.ToString());
                    }
                    infoCount++;
                }
            }
            if (imageStrList.Count > 0)
            {
                // With a single unlocked tip, the next button stays visible even when nothing is
                // left to buy.
                if (imageStrList.Count == 1)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(true);
                    ShowLastImage();

                    TipsInfo consumeInfo = CheckBuy();
                    if (consumeInfo != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = consumeInfo.useGold.ToString();
                    }
                }
                else
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(false);
                    int showIndex = -1;
                    for (int i = 0; i < imageStrList.Count; i++)
                    {
                        int id = -1;
                        int.TryParse(imageStrList[i], out id);
                        TipsInfo info1 = GameDataManager.tipData.GetTipInfoByID(id);
                        // A tip counts as complete only when GetOpreationData returns true for
                        // every comma-separated key in its condition.
                        string condition = info1.condition;
                        string[] tempSplit = condition.Split(',');
                        bool isComplete = true;
                        for (int j = 0; j < tempSplit.Length; j++)
                        {
                            if (GameDataManager.GetOpreationData(tempSplit[j]) == false)
                            {
                                isComplete = false;
                            }
                        }
                        // Only IDs above 0 are chosen, and a failed parse leaves id at -1 or 0, so
                        // such entries are skipped.
                        if (isComplete == false && id > 0)
                        {  
                            ShowImageById(id);
                            showIndex = i;
                            break;
                        }
                    }

                    if (showIndex > -1)
                    {
                        if ((showIndex + 1) == imageStrList.Count)
                        {
                            m_NextBuyImage.SetActive(false);
                            m_BtnNextImage.gameObject.SetActive(false);
                            TipsInfo consumeInfo = CheckBuy();
                            if (consumeInfo != null)
                            {
                                m_NextBuyImage.SetActive(true);
                                m_NextTipGold.text = consumeInfo.useGold.ToString();
                                m_BtnNextImage.gameObject.SetActive(true);
                            }
                            if (imageStrList.Count == 1)
                            {
                                m_BtnPreImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);
                            }

                            ShowLastImage();
                        }
                        else
                        {
                            if (showIndex == 0)
                            {
                                m_BtnPreImage.gameObject.SetActive(false);
                                if ((showIndex + 1) == imageStrList.Count)
                                {
                                    TipsInfo consumeInfo = CheckBuy();
                                    if (consumeInfo != null)
                                    {
                                        m_NextBuyImage.SetActive(true);
                                        m_NextTipGold.text = consumeInfo.useGold.ToString();
                                        m_BtnNextImage.gameObject.SetActive(true);
                                    }
                                }
                            }
                            else
                            {
                                m_BtnPreImage.gameObject.SetActive(true);
                            }

                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        ShowLastImage();
                        m_BtnPreImage.gameObject.SetActive(true);
                        TipsInfo consumeInfo = CheckBuy();
                        if (consumeInfo != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = consumeInfo.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                        } 
                    }
                }
                // Refreshes both gold labels once the panel is set up.
                RefreshToalGold();
            }
            else
            {

                Close();
            }
        }

        private bool isShowLast(int index)
        {
            if ((index + 1) == imageStrList.Count)
            {
                return true;
            }
            return false;
        }

        public override void Open()
        {
            base.Open();
            ShowType();

            Window_Common winCommon = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            winCommon.StopTipsAnimation();
        }

        /// <summary>
        /// Jumps to the newest unlocked picture and sets the mask alpha to 100/255, about 0.39.
        /// </summary>
        public void ShowLastImage()
        {
            nowIndex = imageStrList.Count - 1;
            ShowImage(nowIndex);
            Color temp = m_MaskImage.color;
            temp.a = 100f / 255f;
            m_MaskImage.color = temp;
        }

        /// <summary>
        /// Called after a purchase while nowIndex equals Count, so List.Insert at that index
        /// appends. For example, with 3 entries and nowIndex 3, the new ID lands at index 3 and is
        /// shown.
        /// </summary>
        public void NowUnlockImage(int ID)
        {
            imageStrList.Insert(nowIndex, ID.ToString());
            ShowImage(nowIndex);
            if (imageStrList.Count > 0)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Out-of-range indexes are ignored, so stepping to -1 or Count leaves the current picture
        /// on screen.
        /// </summary>
        private void ShowImage(int index)
        {
            if (imageStrList.Count > 0 && index > -1 && index < imageStrList.Count)
            {
                string id = imageStrList[index];
                TipsInfo tempInfo = GameDataManager.tipData.GetTipInfoByID(int.Parse(id));
                Sprite sp = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, tempInfo.picName);
                m_TipImage.sprite = sp;
                // Sets the frame's aspect ratio from the sprite, so an 800x400 sprite gives 2.
                m_AspectRatioFitter.aspectRatio = sp.textureRect.width / sp.textureRect.height;
                // Moves the picture content back to its origin for each new picture.
                m_TipImageConent.anchoredPosition = Vector2.zero;
                m_PicName.text = id;
                m_showTipsText.SetText(tempInfo.picName);

                bool completed = isCompleted(tempInfo); 
                m_completedImage.SetActive(completed);
            }

        }

        private void ShowImageById(int id)
        {
            for (int i = 0; i < imageStrList.Count; i++)
            {
                if (imageStrList[i].Equals(id.ToString()))
                {
                    ShowImage(i);
                    nowIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Stepping below 0 leaves nowIndex at -1 with nothing redrawn; the next press brings it
        /// back to 0.
        /// </summary>
        public void OnBtnPreTouch()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            nowIndex--;
            if (nowIndex >= 0)
            {
                m_BtnNextImage.gameObject.SetActive(true);
                ShowImage(nowIndex);
                if (nowIndex == 0)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }
                // The buy offer is shown only at the end of the list, so it is hidden on any step
                // back.
                m_NextBuyImage.SetActive(false);
            }
        }

        private bool isCompleted(TipsInfo info)
        {

            string condition = info.condition;
            string[] tempSplit = condition.Split(',');

            bool isComplete = true;
            for (int j = 0; j < tempSplit.Length; j++)
            {
                if (GameDataManager.GetOpreationData(tempSplit[j]) == false)
                {
                    isComplete = false;
                }
            }

            return isComplete;
        }

        /// <summary>
        /// Inside the list, this shows the next picture and offers the next purchase once the last
        /// one is reached. Past the end, the same press buys the tip from CheckBuy. The purchase
        /// deducts gold, marks the tip unlocked, saves it, appends its picture, refreshes gold here
        /// and in Window_Bag, and offers the following tip if any.
        /// </summary>
        public void OnBtnNextTouch()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            nowIndex++;
            if (imageStrList.Count > 1)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }
            bool isShow = false;
            if (nowIndex < imageStrList.Count)
            {
                ShowImage(nowIndex);
                isShow = true;
            }
            if (isShow)
            {
                if ((nowIndex + 1) >= imageStrList.Count)
                {
                    TipsInfo consumeInfo = CheckBuy();
                    if (consumeInfo != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = consumeInfo.useGold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Debug.Log("===========OnBtnNextTouch===========1");
                }
            }
            else
            {
                TipsInfo consumeInfo = CheckBuy();
                if (consumeInfo != null)
                {
                    // Too little gold opens the gold-not-enough prompt from Window_CW and closes
                    // this window; nothing is deducted.
                    if (GameDataManager.Gold < consumeInfo.useGold)
                    {
                        Window_CW windCw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                        windCw.ShowGoldNotEnough();
                        Close();
                    }
                    else
                    {
                        int consume = consumeInfo.useGold;
                        int nowGold = GameDataManager.Gold - consume;
                        GameDataManager.Gold = nowGold;
                        // The unlock flag is set on the shared TipsInfo object and then saved, so
                        // EnterTip's next rebuild includes it.
                        consumeInfo.unlock = true;
                        SaveTipData();
                        NowUnlockImage(consumeInfo.ID);
                        RefreshToalGold();
                        Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                        if (windowBag != null)
                            windowBag.RefreshTotalGold();
                        TipsInfo consumeInfoCheck = CheckBuy();
                        if (consumeInfoCheck != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = consumeInfoCheck.useGold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_NextBuyImage.SetActive(false);
                            m_BtnNextImage.gameObject.SetActive(false);
                        }
                        // Reports the purchase of one item at the gold cost to the analytics call.
                        TDGAItem.OnPurchase("提示ID" + consumeInfo.ID, 1, consume);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first tipConsume entry that is still locked and whose conditions are not all
        /// met, or null. Entries with ID 0 or below keep isComplete true and are never offered.
        /// </summary>
        private TipsInfo CheckBuy()
        {
            TipsInfo tipInfo = null;
            List<TipsInfo> info = GameDataManager.tipData.tipConsume;
            if (info != null)
            {
                for (int i = 0; i < info.Count; i++)
                {
                    bool isComplete = true;
                    if (info[i].ID > 0)
                    {

                        TipsInfo info1 = GameDataManager.tipData.GetTipInfoByID(info[i].ID);
                        string condition = info1.condition;
                        string[] tempSplit = condition.Split(',');
                        bool isComplete1 = true;
                        for (int j = 0; j < tempSplit.Length; j++)
                        {

                            if (GameDataManager.GetOpreationData(tempSplit[j]) == false)
                            {

                                isComplete1 = false;
                            }
                        }

                        if (isComplete1 == false)
                        {                          
                            isComplete = false;
                        }
                    }
                    if (info[i].unlock == false && isComplete == false)
                    {
                        tipInfo = info[i];
                        break;
                    }
                }
            }
            if (tipInfo != null)
            {
                return tipInfo;
            }

            return null;
        }

        private void SaveTipData()
        {
            if (GameDataManager.tipData != null)
            {
                GameDataManager.SaveTipData(GameDataManager.tipData);
            }
        }

        public void RefreshToalGold()
        {
            m_TotalGoldText.text = GameDataManager.Gold.ToString();
            m_useGold.text = GameDataManager.Gold.ToString();
        }

        public void Btn_GoStore()
        {
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            Close();
        }

        public void Btn_FirstPanelClose()
        {
            Close();
        }

        /// <summary>
        /// The check against 1 only rejects zero or negative gold; OnBtnBuyPuzzles compares against
        /// the tip's real cost.
        /// </summary>
        public void Btn_FirstPanelBuyTip()
        {
            if (GameDataManager.Gold < 1)
            {
                Window_CW windCw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                windCw.ShowGoldNotEnough();
                Close();
            }
            else
            {
                OnBtnBuyPuzzles();
            }
        }

        /// <summary>
        /// Finds the first locked, unfinished tip whose ID is at least (mission enum value + 1) *
        /// 1000. For example, mission value 2 gives base 3000, so IDs 3000 and up are considered.
        /// It also fills the first-buy panel with that tip's price, or with the free label when the
        /// price is 0. When no tip matches, it shows the no-hint panel. The current gold is always
        /// written to the total label.
        /// </summary>
        private TipsInfo EnterFirstTip()
        {
            TipsInfo tipInfo = null;
            int missionTipBase = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            missionTipBase += 1;
            missionTipBase *= 1000;
            if (GameDataManager.tipData != null)
            {
                List<TipsInfo> tempList = GameDataManager.tipData.tipConsume;
                for (int i = 0; i < tempList.Count; i++)
                {
                    bool isShow = true;
                    int idOffset = tempList[i].ID - missionTipBase;
                    if (idOffset >= 0)
                    {
                        TipsInfo info = GameDataManager.tipData.GetTipInfoByID(tempList[i].ID);
                        string condition = info.condition;
                        string[] tempSplit = condition.Split(',');
                        bool isComplete = true;
                        for (int j = 0; j < tempSplit.Length; j++)
                        {
                            if (GameDataManager.GetOpreationData(tempSplit[j]) == false)
                            {
                                isComplete = false;
                            }
                        }

                        if (isComplete == false)
                        {
                            isShow = false;

                            if (tempList[i].unlock == false && isShow == false)
                            {
                                tipInfo = tempList[i];
                                break;
                            }
                        }
                    }
                }
            }

            if (tipInfo != null)
            {

                string tempStr = LanguageManager.Instance.GetText("105");
                // Text "105" carries a "[consume]" placeholder that is replaced with the tip's
                // gold cost.
                tempStr = tempStr.Replace("[consume]", tipInfo.useGold.ToString());
                firstCcontentText.text = tempStr;
                if (tipInfo.useGold > 0)
                {
                    m_firstBuyBtnText.text = tipInfo.useGold.ToString();
                    m_yesGoldImage.Visiable();
                    m_firstBuyBtnText.Visiable();
                    m_freeText.InVisiable();
                }
                else
                {
                    m_freeText.SetText("532");
                    m_freeText.Visiable();
                    m_firstBuyBtnText.InVisiable();
                    m_yesGoldImage.InVisiable();
                }
            }
            else
            {
                noHintPanel.SetActive(true);
                m_noHintTitle.SetText(TextID.BtnNoHintTitle);
            }
            m_TotalGoldText.text = GameDataManager.Gold.ToString();
            return tipInfo;
        }

        /// <summary>
        /// Buys the tip found by EnterFirstTip. On success it deducts gold, saves the unlock and
        /// calls ShowType, which rebuilds the picture list with the new tip. A null tip returns
        /// after EnterFirstTip has shown the no-hint panel.
        /// </summary>
        public void OnBtnBuyPuzzles()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            TipsInfo tipInfo = EnterFirstTip();
            if (tipInfo == null)
            {
                return;
            }
            int consume = tipInfo.useGold;
            if (GameDataManager.Gold >= consume)
            {
                int nowGold = GameDataManager.Gold - consume;
                GameDataManager.Gold = nowGold;
                RefreshToalGold();
                tipInfo.unlock = true;
                SaveTipData();
                ShowType();
                Window_Bag windowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (windowBag != null)
                    windowBag.RefreshTotalGold();
                TDGAItem.OnPurchase("提示ID" + tipInfo.ID, 1, consume);
            }
            else
            {
                Window_CW windCw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                windCw.ShowGoldNotEnough();
                Close();
            }
        }
    }
}
