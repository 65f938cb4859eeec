/*
 * Plays a timed, captioned sequence of illustration images and then a closing hint with follow-up
 * buttons. Open resets the window, picks the variant from its index and starts SetContentText.
 * SetContentText shows each image in turn, types its subtitles and waits two seconds between
 * images. Player clicks go to Btn_ContentClick, which finishes or advances the typing. When the
 * images run out or the player skips, ShowGameText sets isSkip, which stops any further
 * SetContentText steps, and types the final hint.
 */
using UnityEngine;
using DG.Tweening;
using DataBase;
using UnityEngine.UI;

namespace Welrolio
{
    public class IllustrationOver : Window_Illustration
    {
        public Text m_hintText;
        public Image m_bgImage3;
        public Image m_rightImage;
        public Image m_errorImage;
        /// <summary>
        /// Variant chosen by StartShow; 0 picks the error image, the "10062" subtitle swap, hint
        /// "10280" and a clickable background, while any other value picks the right image, hint
        /// "10281" and the button row.
        /// </summary>
        public int illustrationIndex;
        public Image m_SkipImage;
        /// <summary>
        /// Set by ShowGameText so that a SetContentText still queued on the two-second delay
        /// returns without redrawing the sequence.
        /// </summary>
        public bool isSkip;
        public Image m_hintBgImage;
        public Image m_buttonObject;

        public void Open(int index)
        {
            // The object is activated first so the tweens started below run on an active
            // hierarchy.
            gameObject.SetActive(true);

            if (!string.IsNullOrEmpty(m_beginTextId))
            {
                UIRoot.Instance.ShowTop(m_beginTextId);
            }

            isSkip = false;
            // Counters and visuals must be reset before StartShow, because SetContentText reads
            // m_NowIndex straight away.
            initWindow();
            UIRoot.Instance.ShowHideBagForCommon(false);
            StartShow(index);

            // In Unity UI a later sibling draws on top, so this keeps the top images above the
            // illustration images that StartShow has just shown.
            for (int i = 0; i < m_topImage.Length; i++)
            {
                m_topImage[i].transform.SetAsLastSibling();
            }

            // Plays background music only when the configured sound ranks above SoundName.nullbgm
            // in the enum.
            if(m_soundName > SoundName.nullbgm)
            {
                SoundManager.Instance.PlayBGM(m_soundName);
            }

            UIRoot.Instance.m_fingerHint.stopShowFinger();
            AdManager.Instance.HideBannerAd();
        }

        public void initWindow()
        {
            m_NowIndex = 0;
            m_NowWordIndex = 0;
            m_subtitleText.text = string.Empty;
            m_subtitleText.Show(1f);
            for (int i = 0; i < m_IllustrationImage.Length; i++)
            {
                m_IllustrationImage[i].m_image.Hide();
            }
            m_hintBgImage.Hide();
            m_SkipImage.gameObject.SetActive(false);
            m_bgImage3.raycastTarget = false;
            m_hintText.text = string.Empty;
        }

        /// <summary>
        /// Moves through the images by m_NowIndex and through each image's subtitles by
        /// m_NowWordIndex. A non-empty subtitle id is typed with DOText, and its completion sets
        /// m_isChatOver so the next click can advance. An empty id moves to the next image and
        /// calls itself after a two-second interval. Past the last image it hands over to
        /// ShowGameText.
        /// </summary>
        public override void SetContentText()
        {
            if (isSkip)
            {
                return;
            }

            if (m_NowIndex < m_IllustrationImage.Length)
            {
                m_IllustrationImage[m_NowIndex].m_image.Show();
                string textId = getSubtitleText();
                if (textId != null && textId.Length > 0)
                {
                    m_moveImage.Show();

                    // In variant 0, subtitle "10063" is replaced by "10062" before it is looked
                    // up.
                    if (textId.Equals("10063") && illustrationIndex == 0)
                    {
                        textId = "10062";
                    }

                    string subtitle = LanguageManager.Instance.GetText(textId);

                    // The verdict image appears only with the subtitles of the final illustration.
                    if (m_NowIndex == m_IllustrationImage.Length - 1)
                    {
                        if (illustrationIndex == 0)
                        {
                            m_errorImage.Show();
                        }
                        else
                        {
                            m_rightImage.Show();
                        }
                    }

                    m_subtitleText.text = string.Empty;
                    // The typing time grows with the text, for example 20 characters at
                    // m_PerWordSpeed 0.05 take 1 second.
                    m_subtitleText.DOText(subtitle, m_PerWordSpeed * subtitle.Length).OnComplete(() => {
                        m_isChatOver = true;
                        m_IsTypeWord = false;
                    });
                    // Set after DOText starts, so a click during typing goes to DOComplete in
                    // Btn_ContentClick.
                    m_IsTypeWord = true;
                    m_NowWordIndex++;
                }
                else
                {
                    m_NowIndex++;
                    m_NowWordIndex = 0;
                    m_subtitleText.text = string.Empty;
                    m_moveImage.Hide();

                    // The recursive call is delayed, and isSkip lets it bail out if ShowGameText
                    // ran during the wait.
                    Sequence delayTimeSeq = DOTween.Sequence();
                    delayTimeSeq.AppendInterval(2f);
                    delayTimeSeq.AppendCallback(() => {
                        SetContentText();
                    });
                }
            }
            else
                ShowGameText();
        }

        /// <summary>
        /// A click during typing jumps the tween to its end, which runs the OnComplete above and
        /// sets m_isChatOver. The next click then advances. Variant 0 goes straight to the final
        /// hint after its first finished subtitle. Other variants keep stepping with SetContentText
        /// until every image is done.
        /// </summary>
        public override void Btn_ContentClick()
        {
            if (m_IsTypeWord)
            {
                m_subtitleText.DOComplete();
            }
            else
            {
                if (m_isChatOver)
                {
                    m_isChatOver = false;
                    if (illustrationIndex == 0)
                    {
                        ShowGameText();
                    }
                    else
                    {
                        if (m_NowIndex >= m_IllustrationImage.Length)
                        {
                            string textId = getSubtitleText();
                            if (textId != null && textId.Length > 0)
                            {
                                
                            }
                            else
                            {
                                ShowGameText();
                            }
                        }
                        else
                        {
                            SetContentText();
                        }
                    }
                }
            }
        }

        public void StartShow(int index)
        {
            illustrationIndex = index;
            SetContentText();
        }
        

        /// <summary>
        /// Ends the sequence by hiding the subtitle, verdict and illustration images and typing the
        /// hint text ten times slower per character than subtitles.
        /// </summary>
        public void ShowGameText()
        {
            isSkip = true;
            m_hintBgImage.Show();

            m_subtitleText.Hide(1f);
            m_errorImage.Hide();
            m_rightImage.Hide();
            for (int i = 0; i < m_IllustrationImage.Length; i++)
            {
                    
                    m_IllustrationImage[i].m_image.Hide();
            }
            m_SkipImage.gameObject.SetActive(false);
            string hint = LanguageManager.Instance.GetText("10281");
            if (illustrationIndex == 0)
            {
                hint = LanguageManager.Instance.GetText("10280");
            }

            m_hintText.text = string.Empty;
            // What becomes clickable depends on the variant: the button row for a non-zero index,
            // and the full background for index 0, because raycastTarget lets it receive pointer
            // events.
            m_hintText.DOText(hint, m_PerWordSpeed * hint.Length * 10).OnComplete(() => {
                if (illustrationIndex != 0)
                {
                    m_buttonObject.gameObject.SetActive(true);
                }
                else
                {
                    m_bgImage3.raycastTarget = true;
                }
            });
        }

        public override void SkipWindows()
        {
            // Asks for confirmation in Window_CW and jumps to the final hint only through its
            // callback.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipIllustration(() =>
            {
                ShowGameText();
            });
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.MoreGameUrl);
        }

        /// <summary>
        /// Hides the button row and turns off background clicks again so a later Open starts
        /// without them.
        /// </summary>
        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            GameManager.Instance.BackToStart();
            m_buttonObject.gameObject.SetActive(false);
            m_bgImage3.raycastTarget = false;
        }
    }
}
