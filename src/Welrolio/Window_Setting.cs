/*
 * Settings panel that shows sound and language state, cycles the game language and toggles sound,
 * then pushes language changes into the common and start windows if they exist. Init sets the
 * sound label once from GameDataManager.IsOpenSound. Open relabels texts through RefreshLanguage,
 * which skips the work when the cached language matches the current one. Every button handler
 * plays the button effect, and three of them only close this window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class Window_Setting : WindowBase
    {
        public Image m_SoundTrigger;

        public Text m_TitleText;
        public Text m_LanguageTitleText;
        public Text m_LanguageText;
        public Text m_SoundTitleText;
        public Text m_SoundText;
        public RectTransform m_MaskTrans;
        public RectTransform m_LanguageBgTrans;
        public RectTransform m_SoundBtnTrans;
        public GameObject m_HorizontalGo;
        public GameObject m_MoreGameGo;
        public GameObject m_LikeGo;

        /// <summary>
        /// Language the texts were last set for; it starts at 0, so the first RefreshLanguage runs
        /// unless GameDataManager.Language is 0.
        /// </summary>
        private int m_NowLanguage;
        private Tweener m_SoundTweener;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            if (GameDataManager.IsOpenSound)
            {
                m_SoundText.text = "ON";
            }
            else
            {
                m_SoundText.text = "OFF";
            }
        }

        public override void Open()
        {
            base.Open();
            RefreshLanguage();
            // The more-game object is only ever switched on here, never off, so it stays visible
            // once shown.
            if (GameDataManager.IsShowAd)
            {
                m_MoreGameGo.SetActive(true);
            }
        }

        public void RefreshLanguage()
        {
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            m_TitleText.SetText(TextID.SettingTitle);
            m_LanguageTitleText.SetText(TextID.LanguageTitle);
            m_SoundTitleText.SetText(TextID.SoundTitle);
            m_LanguageText.SetText(TextID.Language);
            // Widens the language background to the label's preferred width plus 50 units and
            // keeps its height; a 120-wide label gives a 170-wide background.
            m_LanguageBgTrans.sizeDelta = new Vector2(m_LanguageText.preferredWidth + 50, m_LanguageBgTrans.sizeDelta.y);
            m_NowLanguage = GameDataManager.Language;

            // Other windows cache their own language, so they are relabelled from here; either may
            // not exist yet, hence the null checks.
            Window_Common windowCommon = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (windowCommon != null)
            {
                windowCommon.RefreshLanguageText();
            }
            Window_Start windowHomePage = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (windowHomePage != null)
            {
                windowHomePage.RefreshLanguage();
            }
        }

        public void Btn_LanguageClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Cycles 6 to 1 to 2 and back to 6; any other value steps up through value % 6 + 1 (0
            // to 1, 3 to 4, 5 to 6) until it reaches 6 and joins that cycle.
            if (GameDataManager.Language == 6)
            {
                GameDataManager.Language = 1;
            }
            else if (GameDataManager.Language == 1)
            {
                GameDataManager.Language = 2;
            }
            else if(GameDataManager.Language == 2)
            {
                GameDataManager.Language = 6;
            }
            else
            {
                GameDataManager.Language = GameDataManager.Language % 6 + 1;
            }
            // Runs before RefreshLanguage so the relabelling happens after the language info for
            // the new value is loaded.
            LanguageManager.Instance.GetLanguageInfo();
            RefreshLanguage();
        }

        public void Btn_SoundClick()
        {
            // Turning sound off plays the switch tween forward and pauses the music; turning it on
            // plays the tween backwards and resumes the music, with the label kept in step.
            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                m_SoundTweener.PlayForward();
                SoundManager.Instance.PauseBGM();
                m_SoundText.text = "OFF";
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_SoundTweener.PlayBackwards();
                SoundManager.Instance.PlayBGM();
                m_SoundText.text = "ON";
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Opens the store on top while this window stays open.
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
        }
    }
}
