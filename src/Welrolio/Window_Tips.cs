/*
 * Builds the hint list for the current level from a cost table loaded once in Init, reusing pooled
 * TipItem rows and adding rows when a level has more hints. A hint's purchase is stored as the
 * setting "Level{m}Tip{i}", so each row is drawn either open or locked with its gold cost.
 * Clicking a row shows the picture panel or opens Window_CW to confirm spending gold. The
 * confirmation's callback records the purchase, shows the picture and unlocks the row. WindowBase,
 * which this window extends, stores the window name, brings the window to the front on Open and
 * pauses or resumes the finger hint.
 */
namespace Welrolio
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_Tips : WindowBase
    {
        public Image m_TipPic;
        public Text m_TitleText;
        public Text m_TitleText2;
        public Text m_GoldCountText;
        public RectTransform m_TipItemContent;
        public RectTransform m_TipPicContent;
        public GameObject m_SelectionPanel;
        public GameObject m_TipPanel;
        public GameObject m_TipItemPrefab;

        private List<TipItem> m_TipItemPool = new List<TipItem>();
        /// <summary>
        /// Indexed by mission number; position i in both arrays of entry m belongs to hint i of
        /// level m.
        /// </summary>
        private TipConsume[] m_TipConsumeInfo;
        private AspectRatioFitter m_AspectRatioFitter;
        private int m_NowLanguage;
        /// <summary>
        /// -1 matches no mission, so the first EnterMission always builds the rows.
        /// </summary>
        private int m_NowMission = -1;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            m_AspectRatioFitter = m_TipPic.GetComponent<AspectRatioFitter>();
            // Each JSON Info row becomes one mission's entry in order, so row order must follow
            // mission numbers.
            TextAsset tipcostasset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "TipConsume");
            GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(tipcostasset.text);

            m_TipConsumeInfo = new TipConsume[gameDatas.Infos.Length];
            for (int i = 0; i < gameDatas.Infos.Length; i++)
            {
                TipConsume tipConsume = new TipConsume();
                m_TipConsumeInfo[i] = tipConsume;
                // Costs are semicolon-separated, e.g. "10;20;30" gives {10, 20, 30}; int.Parse
                // throws on an empty or non-numeric piece.
                var consumes = gameDatas.Infos[i].Texts[1].Split(';');
                tipConsume.m_TipConsumes = new int[consumes.Length];
                for (int j = 0; j < consumes.Length; j++)
                {
                    tipConsume.m_TipConsumes[j] = int.Parse(consumes[j]);
                }
                // Needs at least as many name IDs as costs, since EnterMission indexes both arrays
                // with the same hint number.
                tipConsume.m_TipNamesID = gameDatas.Infos[i].Texts[2].Split(';');
            }
        }

        public override void Open()
        {
            base.Open();

            RefreshLanguage();
            // Rows are rebuilt only when the level has changed since the last open.
            EnterMission();
            m_GoldCountText.text = GameDataManager.Gold.ToString();
            // Every open starts on the selection list, not on a previously viewed picture.
            m_TipPanel.SetActive(false);
            m_SelectionPanel.SetActive(true);
        }

        public void RefreshLanguage()
        {
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            m_NowLanguage = GameDataManager.Language;
            m_TitleText.SetText(TextID.TipTitle);
            m_TitleText2.text = m_TitleText.text;
            for (int i = 0; i < m_TipItemPool.Count; i++)
            {
                m_TipItemPool[i].RefershName();
            }
        }

        public void EnterMission()
        {
            // Reopening in the same level keeps the rows as they are, including unlocks made by
            // UseGoldCallBack.
            if ((int)MissionManager.Instance.m_MissionNow.m_MissionName == m_NowMission)
                return;
            m_NowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
            m_TipItemContent.anchoredPosition = Vector2.zero;
            int i = 0;
            // More hints than pooled rows: reuse every row, then instantiate the rest, e.g. 5
            // hints with 3 rows reuses rows 0–2 and creates rows 3 and 4.
            if (m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length > m_TipItemPool.Count)
            {
                for (; i < m_TipItemPool.Count; i++)
                {
                    Sprite cover = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, string.Format("Level{0}Cover{1}", m_NowMission, i));
                    // A stored setting means the hint was bought, so the row gets no cost; unpaid
                    // rows get their gold cost.
                    if (GameDataManager.GetSetttingData(string.Format("Level{0}Tip{1}", m_NowMission, i), false))
                    {
                        m_TipItemPool[i].InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                    }
                    else
                    {
                        m_TipItemPool[i].InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                    }
                }

                for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
                {
                    Sprite cover = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, string.Format("Level{0}Cover{1}", m_NowMission, i));
                    TipItem tipitem = Instantiate(m_TipItemPrefab).GetComponent<TipItem>();
                    tipitem.transform.SetParent(m_TipItemContent, false);
                    if (GameDataManager.GetSetttingData(string.Format("Level{0}Tip{1}", m_NowMission, i), false))
                    {
                        tipitem.InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                    }
                    else
                    {
                        tipitem.InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                    }
                    // Each listener captures its own copy of the index, not the loop variable.
                    // Listeners are added only when a row is created, so row i always opens hint i
                    // of the current level.
                    int cachei = i;
                    tipitem.m_Button.onClick.AddListener(() => { Btn_ItemClick(cachei); });
                    m_TipItemPool.Add(tipitem);
                }
            }
            else
            {
                // The pool is large enough, so the first rows are filled and the surplus is
                // hidden, e.g. 2 hints with 5 rows hides rows 2–4.
                for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
                {
                    Sprite cover = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, string.Format("Level{0}Cover{1}", m_NowMission, i));
                    if (GameDataManager.GetSetttingData(string.Format("Level{0}Tip{1}", m_NowMission, i), false))
                    {
                        m_TipItemPool[i].InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                    }
                    else
                    {
                        m_TipItemPool[i].InitTip(cover, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                    }
                }

                for (; i < m_TipItemPool.Count; i++)
                {
                    m_TipItemPool[i].gameObject.SetActive(false);
                }
            }
        }

        public void OpenTip(int index)
        {
            Sprite tip = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, string.Format("Level{0}Tip{1}", m_NowMission, index));
            m_TipPic.sprite = tip;
            // Keeps the picture's shape: an 800×400 sprite gives a ratio of 2.
            m_AspectRatioFitter.aspectRatio = tip.textureRect.width / tip.textureRect.height;
            m_TipPicContent.anchoredPosition = Vector2.zero;
            m_SelectionPanel.SetActive(false);
            m_TipPanel.SetActive(true);
        }

        public void Btn_CloseTip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_TipPanel.SetActive(false);
            m_SelectionPanel.SetActive(true);
        }

        public void Btn_ItemClick(int index)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Unpaid hints open only through the confirmation's callback.
            if (!GameDataManager.GetSetttingData(string.Format("Level{0}Tip{1}", m_NowMission, index), false))
            {
                Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                cw.ShowUseGoldConfirm(m_TipConsumeInfo[m_NowMission].m_TipConsumes[index], () => { UseGoldCallBack(index); });
            }
            else
            {
                OpenTip(index);
            }
        }

        //询问购买界面
        public void Btn_BuyGold()
        {
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            // Closing through Btn_CloseWindow also plays the button sound and may restore the
            // finger hint.
            Btn_CloseWindow();
        }

        //购买提示界面回调
        private void UseGoldCallBack(int index)
        {
            // Saved before unlocking, so later visits to this level see the hint as bought.
            GameDataManager.SaveSetting(string.Format("Level{0}Tip{1}", m_NowMission, index), "1");
            OpenTip(index); 
            // The row index equals the hint index because rows are filled in order from 0.
            m_TipItemPool[index].UnLockTip();
        }
    }
}

/// <summary>
/// 窗口基类
/// </summary>
namespace Welrolio
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Init must run before Open and Btn_CloseWindow, since both read m_WindowName.
    /// </summary>
    public class WindowBase : MonoBehaviour
    {
        public Depth m_Depth;
        public WindowName m_WindowName { get; private set; }

        public virtual void Init(WindowName Name)
        {
            m_WindowName = Name;
        }
        public virtual void Open()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            // The last sibling draws over the other windows under the same parent.
            transform.SetAsLastSibling();

            // Opening any window except the six listed hides the finger hint; Btn_CloseWindow
            // shows it again for the same set.
            if (m_WindowName != WindowName.Window_Chat && m_WindowName != WindowName.Window_Setting &&
                m_WindowName != WindowName.Window_AlreadyBuyTip && m_WindowName != WindowName.Window_Pause &&
                m_WindowName != WindowName.Window_Store && m_WindowName != WindowName.Window_Start)
            {
                UIRoot.Instance.m_fingerHint.stopShowFinger();
            }
        }
        /// <summary>
        /// Only hides the object; the finger hint is restored by Btn_CloseWindow, not here.
        /// </summary>
        public virtual void Close()
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }
        public void Btn_CloseWindow()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
            if (m_WindowName != WindowName.Window_Chat && m_WindowName != WindowName.Window_Setting &&
                m_WindowName != WindowName.Window_AlreadyBuyTip && m_WindowName != WindowName.Window_Pause &&
                m_WindowName != WindowName.Window_Store && m_WindowName != WindowName.Window_Start)
            {
                UIRoot.Instance.m_fingerHint.setShowFinger();
            }
        }
    }
}
