/*
 * Plays an illustration sequence of images with typed subtitles, at most once per operation name.
 * Open closes straight away if the operation is already recorded; otherwise it plays the scene
 * music, starts the first subtitle and brings the top images forward. SetContentText types each
 * subtitle id of the current image with DOText, then moves to the next image after a one-second
 * pause. Clicks either finish the typing or advance. Close records the operation, optionally fades
 * in a shade, and then restores the shared UI and runs the completion action.
 */
namespace Welrolio
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_Illustration : MissionPanelBase
    {
        public IllustrationImage[] m_IllustrationImage;
        public Text m_subtitleText;
        protected System.Action m_completeAction;
        /// <summary>
        /// Seconds per character of typing, e.g. 20 characters take 1 second.
        /// </summary>
        protected float m_PerWordSpeed = 0.05f;
        protected bool m_IsTypeWord;
        /// <summary>
        /// True once a line has finished typing and is waiting for a click.
        /// </summary>
        protected bool m_isChatOver;
        /// <summary>
        /// Index into m_IllustrationImage. m_NowWordIndex is the subtitle position within that
        /// image.
        /// </summary>
        protected int m_NowIndex;
        protected int m_NowWordIndex;
        public Image m_moveImage;
        public RectTransform[] m_topImage;
        public SoundName m_soundName;
        public Image m_shadeImage;
        public bool isShade;

        public override void Init()
        {
        }

        public override void Open()
        {

            base.Open();
            if (!string.IsNullOrEmpty(m_beginTextId))
            {
                UIRoot.Instance.ShowTop(m_beginTextId);
            }

            // An operation that is already recorded closes without a shade fade, skipping the
            // sequence.
            if (GameDataManager.GetOpreationData(this.m_OpreationName))
            {
                this.isShade = false;
                this.Close();
            }
            else
            {
                UIRoot.Instance.m_fingerHint.stopShowFinger();
                UIRoot.Instance.ShowHideBagForCommon(false);
                // Only sounds ordered after nullbgm in the enum start background music.
                if (m_soundName > SoundName.nullbgm)
                {
                    SoundManager.Instance.PlayBGM(m_soundName);
                }
                this.SetContentText();
                for (int i = 0; i < m_topImage.Length; i++)
                {
                    // Moving these to the last sibling draws them above the illustration images.
                    m_topImage[i].SetAsLastSibling();
                }
            }
            UIRoot.Instance.m_fingerHint.stopShowFinger();
        }

        public virtual void SetContentText()
        {
            if (m_NowIndex < m_IllustrationImage.Length)
            {
                m_IllustrationImage[m_NowIndex].m_image.Show();
                string txtId = getSubtitleText();
                if (txtId != null && txtId.Length > 0)
                {
                    m_moveImage.Show();
                    string contentTxt = LanguageManager.Instance.GetText(txtId);
                    m_subtitleText.text = string.Empty;
                    m_subtitleText.DOText(contentTxt, m_PerWordSpeed * contentTxt.Length).OnComplete(() =>
                    {
                        m_isChatOver = true;
                        m_IsTypeWord = false;
                    });
                    m_IsTypeWord = true;
                    // Advanced now, so the next call fetches the following subtitle id of the same
                    // image.
                    m_NowWordIndex++;
                }
                else
                {
                    // The image's ids are used up: advance to the next image and call again after
                    // 1 second. Worked: an image with 2 ids types id 0, then id 1, and the third
                    // call moves on. Once the index reaches the array length, Close runs.
                    m_NowIndex++;
                    m_NowWordIndex = 0;
                    m_subtitleText.text = string.Empty;
                    m_moveImage.Hide();
                    Sequence mSequence = DOTween.Sequence();
                    mSequence.AppendInterval(1);
                    mSequence.AppendCallback(() => { SetContentText(); });
                }
            }
            else
            {
                Close();
            }
        }


        /// <summary>
        /// 图片点击函数
        /// </summary>
        public virtual void Btn_ContentClick()
        {
            if (m_IsTypeWord)
            {
                // DOComplete jumps the typing to its end, which fires OnComplete and marks the
                // line as finished.
                m_subtitleText.DOComplete();
            }
            else if (m_isChatOver)
            {
                m_isChatOver = false;
                // On the last image with no ids left, this closes at once instead of waiting
                // through the one-second pause. Clicks during that pause, when neither flag is
                // set, are ignored.
                if (m_NowIndex >= m_IllustrationImage.Length - 1)
                {
                    string txtId = getSubtitleText();
                    if (txtId == null || txtId.Length == 0)
                    {
                        Close();
                    }
                    else
                    {
                        SetContentText();
                    }
                }
                else
                {
                    SetContentText();
                }
            }
        }
        /// <summary>
        /// 完成回调
        /// </summary>
        public void SetCompleteAction(System.Action action)
        {
            m_completeAction = action;
        }

        /// <summary>
        /// 获取当前字幕的Id
        /// </summary>
        public virtual string getSubtitleText()
        {
            // Returns null when either index is out of range.
            if (m_NowIndex < m_IllustrationImage.Length && m_NowWordIndex < m_IllustrationImage[m_NowIndex].m_subtitleId.Length)
            {
                return m_IllustrationImage[m_NowIndex].m_subtitleId[m_NowWordIndex];
            }
            return null;
        }

        public override void Close()
        {
            // Recorded first, so a later Open of this operation closes immediately.
            GameDataManager.SaveOperationData(this.m_OpreationName);
            Sequence mSequence = DOTween.Sequence();
            if (isShade)
            {
                // Fades the shade to full opacity over 1 second before the closing steps run.
                mSequence.Append(this.m_shadeImage.DOFade(1, 1));
            }
            mSequence.AppendCallback(() =>
            {
                UIRoot.Instance.m_fingerHint.setShowFinger();
                UIRoot.Instance.ShowHideBagForCommon(true);
                if (m_completeAction != null)
                {
                    m_completeAction();
                }
                // The base class closes only after the optional fade, and after the completion
                // action has run.
                base.Close();
            });

        }

        /// <summary>
        /// 跳过本段小插图
        /// </summary>
        public virtual void SkipWindows()
        {
            // Asks for confirmation; Yes closes the sequence through the normal Close path.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipIllustration(() =>
            {
                this.Close();
            });
        }
    }
}
