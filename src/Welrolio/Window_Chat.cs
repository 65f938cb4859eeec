/*
 * Plays dialogue paragraphs as a typewriter text box, with up to two speaker portraits. Static
 * entry points find the paragraph's line IDs in GameDataManager.m_ChatParagraphDic and open the
 * window. StartChat resets per-paragraph state and starts a one-frame-delayed coroutine, which
 * shows the first line. After that, each Btn_ContentClick either finishes the current typing or
 * moves on, and the last click runs ChatClose. ChatClose saves the "watched" flag, resets the
 * visuals, applies the paragraph's give or take item action to the bag, then calls the shared
 * static finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Welrolio
{
    public class Window_Chat : WindowBase
    {
        public Image m_MaskImage;
        public Image[] m_ChImages;
        public Text[] m_ChNameTexts;
        public Text m_ContentText;
        public RectTransform m_CursorTrans;
        public RectTransform[] m_ChNameBgTrans;
        /// <summary>
        /// Static, so it is shared by every chat. Each start method sets it to null before adding,
        /// so callbacks set before a start are dropped.
        /// </summary>
        public static Action m_FinishedCallBack = null;
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            // Built once and paused; SetAutoKill(false) keeps the looping cursor tween alive so
            // DelayStart and ChatClose can play and pause it.
            m_CursorTrans.DOAnchorPosY(-50, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            m_DefaultMaskSprite = m_MaskImage.sprite;
        }

        /// <summary>
        /// Skips paragraphs already watched, but does not record this one as watched.
        /// </summary>
        public static bool ChargeStartChatNoSave(string ParagraphId)
        {
            return ChargeStartChat(ParagraphId,null,false);
        }

        /// <summary>
        /// Starts even if the paragraph was already watched, and logs a warning when the ID is
        /// unknown.
        /// </summary>
        public static void StartChatByID(string ParagraphId, System.Action finishedCallBack = null, bool IsSave = true)
        {
            ChatDataItem chatData;
            if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatData))
            {
                Debug.LogWarning("=======没有对应的ID========");
                return;
            }
            Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            window.m_MaskImage.sprite = window.m_DefaultMaskSprite;
            window.m_MaskImage.color = new Color(0, 0, 0, 0.4f);//对话背景被调成灰色
            m_FinishedCallBack = null;
            SetFinishCallBack(finishedCallBack);
            window.StartChat(ParagraphId, chatData.ChatIDS, IsSave);

        }

        /// <summary>
        /// Returns false, without opening anything, when the paragraph is already watched or
        /// unknown. Otherwise it opens the window with the grey overlay and returns true.
        /// </summary>
        public static bool ChargeStartChat(string ParagraphId, System.Action finishedCallBack = null, bool IsSave = true)
        {
            //已经启动过该剧情
            if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
            {
                return false;
            }
        
            ChatDataItem chatData;
            if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatData))
            {
                return false;
            }
            


            Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            window.m_MaskImage.sprite = window.m_DefaultMaskSprite;
            window.m_MaskImage.color = new Color(0, 0, 0, 0.4f);//对话背景被调成灰色
            m_FinishedCallBack = null;
            SetFinishCallBack(finishedCallBack);
            window.StartChat(ParagraphId, chatData.ChatIDS, IsSave);
            
            return true;
        }

        /// <summary>
        /// Same as ChargeStartChat, but shows BgSprite at full colour instead of the grey overlay.
        /// It leaves the finish callback empty, so one must be set after this call.
        /// </summary>
        public static bool ChargeStartChat2(string ParagraphId, Sprite BgSprite, bool IsSave = true)
        {
            //已经启动过该剧情
            if (GameDataManager.GetOpreationData("WatchChat" + ParagraphId))
            {
                return false;
            }

            ChatDataItem chatData;
            if (!GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out chatData))
            {
                return false;
            }

            Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
            window.m_MaskImage.sprite = BgSprite;
            window.m_MaskImage.color = Color.white;
            m_FinishedCallBack = null;
            window.StartChat(ParagraphId, chatData.ChatIDS, IsSave);
            return true;
        }

        /// <summary>
        /// Chains callbacks, so all of them run at the end of the chat.
        /// </summary>
        public static void SetFinishCallBack(Action FinishedCallBack)
        {
            if (m_FinishedCallBack == null)
            {
                m_FinishedCallBack = FinishedCallBack;
            }
            else
            {
                m_FinishedCallBack += FinishedCallBack;
            }
        }

        private Sprite m_DefaultMaskSprite;
        private string m_ParagraphId;
        private string[] m_TextsId;
        private int m_NowIndex;
        private bool m_IsTypeWord = false;//是否正在打字
        private bool m_IsBegin = false;
        private bool m_IsSave = false;
        /// <summary>
        /// Side opposite the latest speaker; portraits are indexed 0 for left and 1 for right.
        /// </summary>
        private int m_LastSide = 1;
        /// <summary>
        /// Seconds per character for the typewriter effect.
        /// </summary>
        private float m_PerWordSpeed = 0.05f;

        private void StartChat(string ParagraphId, string[] ChatTextsId, bool IsSave)
        {
            m_ParagraphId = ParagraphId;
            m_TextsId = ChatTextsId;
            m_IsSave = IsSave;
            m_NowIndex = 0;
            m_LastSide = 1;
            StartCoroutine(DelayStart());
        }

        private void SetContentText()
        {
            // Guards against an index past the last line.
            if (m_NowIndex >= m_TextsId.Length)
            {
                return;
            }
            ChatRolelData chatData = LanguageManager.Instance.GetChatRolelDataForId(m_TextsId[m_NowIndex]);
            string name_ID = chatData.RoleNameID;
            string name = LanguageManager.Instance.GetText(name_ID);
            string content = chatData.text;
            string img_sp = chatData.RoleImageID;
            if (chatData.Shake > 0)
            {
                UIRoot.Instance.SetScreenShake(null);
            }
            int exist = -1;
            if (m_ChNameTexts[0].text.Equals(name))
            {
                exist = 0;
            }
            else if (m_ChNameTexts[1].text.Equals(name))
            {
                exist = 1;
            }
            int side = chatData.RolePlace;

            // An image ID longer than one character means a visible speaker; otherwise both
            // portraits are hidden, as for narration.
            if (img_sp.Length > 1)
            {
                m_ChImages[side].Visiable();
                m_ChImages[side].sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, img_sp);
                m_ChImages[side].SetNativeSize();
                m_ChImages[side].Show();
            }
            else
            {
                m_ChImages[side].InVisiable();
                m_ChImages[(side + 1) % 2].InVisiable();
            }

            // The other side, so it can be dimmed below.
            m_LastSide = (side + 1) % 2;

            // The other side is dimmed and its name plate hidden only if it has shown a name
            // before.
            if (!string.IsNullOrEmpty(m_ChNameTexts[m_LastSide].text))
            {
                m_ChImages[m_LastSide].color = Color.grey;
                m_ChNameBgTrans[m_LastSide].gameObject.SetActive(false);
            }

            if (img_sp.Length > 1)
            {
                m_ChImages[side].color = Color.white;
                m_ChNameBgTrans[side].gameObject.SetActive(true);
                m_ChNameTexts[side].text = name;
                // Widens the name plate to the text plus 60 px of padding over 0.25 s.
                m_ChNameBgTrans[side].DOSizeDelta(new Vector2(m_ChNameTexts[side].preferredWidth + 60, m_ChNameBgTrans[side].sizeDelta.y), 0.25f);
            }
            else
            {
                m_ChNameBgTrans[side].gameObject.SetActive(false);
            }


            // Portraits on the right are mirrored horizontally.
            m_ChImages[side].transform.localScale = new Vector3(side == 0 ? 1 : -1, 1, 1);
            if (side == 0)
            {
                
                // Puts the portrait against the screen edge. For example, a screen width of 1920
                // and an image width of 600 give x = 300 - 960 = -660; the right side gives +660.
                m_ChImages[side].rectTransform.anchoredPosition = new Vector3(m_ChImages[side].rectTransform.sizeDelta.x / 2 - UIRoot.Instance.m_FullScreenSize.x / 2, -320, 0);
            }
            else
            {
                m_ChImages[side].rectTransform.anchoredPosition = new Vector3(UIRoot.Instance.m_FullScreenSize.x / 2 - m_ChImages[side].rectTransform.sizeDelta.x / 2, -320, 0);
            }

            m_ContentText.text = string.Empty;
            // Typing takes 0.05 s per character, so a 40-character line takes 2 s; m_IsTypeWord
            // stays true until the tween completes.
            m_ContentText.DOText(content, m_PerWordSpeed * content.Length, true).OnComplete(() =>
            {
                m_IsTypeWord = false;
            });
            m_IsTypeWord = true;
            // Advanced now, so the next click shows the following line or closes the chat.
            m_NowIndex++;
        }

        public override void Close()
        {
            base.Close();
            // After closing, asks UIRoot's finger hint to show again.
            UIRoot.Instance.m_fingerHint.setShowFinger();

        }

        private void ChatClose()
        {
            if (m_IsSave)
            {
                // The watched flag is what ChargeStartChat and ChargeStartChat2 check to refuse a
                // replay.
                GameDataManager.SaveOperationData("WatchChat" + m_ParagraphId);
            }
            m_IsBegin = false;
            m_CursorTrans.DOPause();
            m_ChImages[0].color = Color.clear;
            m_ChImages[1].color = Color.clear;
            m_ChImages[0].Hide();
            m_ChImages[1].Hide();
            m_ContentText.text = m_ChNameTexts[0].text = m_ChNameTexts[1].text = string.Empty;
            // Name plates collapse to zero width, so the next chat's DOSizeDelta grows them from
            // nothing.
            m_ChNameBgTrans[0].sizeDelta = m_ChNameBgTrans[1].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);
            for (int i = 0; i < m_ChNameBgTrans.Length; i++)
            {
                m_ChNameBgTrans[i].DOKill();
            }


            // The window is closed before the item action and the callback, so anything they open
            // appears after the chat.
            Close();
            ChatDataItem chatData;
            GameDataManager.m_ChatParagraphDic.TryGetValue(m_ParagraphId, out chatData);   //获取 G_和 S_
            // Longer than two characters means a two-character tag followed by a non-empty ID.
            if (!chatData.EndGetSetBagItem.IsNull() && chatData.EndGetSetBagItem.Length > 2)
            {
                GetSetItem(chatData.EndGetSetBagItem);
            }

            if (m_FinishedCallBack != null)
            {
                m_FinishedCallBack();
            }

        }

        /// <summary>
        /// Splits off the tag: for example "G_key" gives tag "G_" and ID "key". "S_" takes the item
        /// out of the bag; "G_" adds it with the pickup animation, saving it as picked.
        /// </summary>
        private void GetSetItem(string getsetStr)
        {
            int len = getsetStr.Length;
            string id = getsetStr.Substring(2, len - 2);
            string tag = getsetStr.Substring(0, 2);
            if (tag == "S_")
            {
                WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(id);
            }
            else if (tag == "G_")
            {
                WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo(id));
            }
        }

        public void Btn_ContentClick()
        {
            if (!m_IsBegin)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The first click during typing jumps to the full text; the tween's OnComplete then
            // clears m_IsTypeWord, so the next click advances.
            if (m_IsTypeWord)
            {
                m_ContentText.DOComplete();
            }
            else
            {
                if (m_NowIndex >= m_TextsId.Length)
                {
                    ChatClose();
                }
                else
                {
                    SetContentText();
                }
            }
        }

        private IEnumerator DelayStart()
        {
            m_CursorTrans.DOPlayForward();
            // Yielding a plain value waits one frame before the first line is shown, and m_IsBegin
            // keeps clicks ignored until then.
            yield return 1;
            SetContentText();
            m_IsBegin = true;
        }
    }
}
