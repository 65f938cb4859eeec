/*
 * Panel for one operation whose completion is saved under m_OpreationName. Init applies the
 * finished state at once when that operation is already saved, then initializes each child
 * operation. SaveOperation records completion and applies the same changes, fading images and
 * texts instead of switching them, then closes the panel if m_isClosePane is set. Open and Close
 * add a button sound, and Open shows the beginning tip when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionPanelBase : PanelBase
    {
        public OperationBase[] m_Operations;
        public string m_beginTextId;
        public string m_OpreationName;
        /// <summary>
        /// m_HideImages and m_ShowImages go invisible or visible and fade in SaveOperation;
        /// m_InVisiableImages and m_VisiableImages switch instantly on both paths.
        /// </summary>
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;
        public Text[] m_showTexts;
        public Text[] m_hideTexts;
        public GameObject[] m_activeTrue;
        public GameObject[] m_activeFlase;
        public bool m_isClosePane = false;

        public override void Init()
        {
            // An already completed operation goes straight to the finished state, so the panel
            // starts in its finished look without animation.
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                OpenInit();
            }
            base.Init();
            // Child operations are initialized after the panel's own state, in array order.
            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }
        }

        /// <summary>
        /// Instant version of the completion changes; SaveOperation must make the same changes for
        /// a loaded panel to match one that was just finished.
        /// </summary>
        protected virtual void OpenInit()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].InVisiable();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Visiable();
            }
            for (int i = 0; i < m_showTexts.Length; i++)
            {
                m_showTexts[i].Visiable();
            }
            for (int i = 0; i < m_hideTexts.Length; i++)
            {
                m_hideTexts[i].InVisiable();
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_activeTrue.Length; i++)
            {
                m_activeTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_activeFlase.Length; i++)
            {
                m_activeFlase[i].SetActive(false);
            }
        }

        public virtual void SaveOperation()
        {
            // Saved before the visual changes, so a later Init takes the OpenInit path.
            GameDataManager.SaveOperationData(m_OpreationName);
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Hide();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }
            for (int i = 0; i < m_showTexts.Length; i++)
            {
                // Texts fade over 1 second, while images use Show and Hide with their own default
                // timing.
                m_showTexts[i].Show(1f);
            }
            for (int i = 0; i < m_hideTexts.Length; i++)
            {
                m_hideTexts[i].Hide(1f);
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_activeTrue.Length; i++)
            {
                m_activeTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_activeFlase.Length; i++)
            {
                m_activeFlase[i].SetActive(false);
            }

            // Closing comes last, after every element has been switched.
            if (m_isClosePane)
            {
                Close();
            }
        }

        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayEffect(SoundName.button);
            // A null or empty m_beginTextId shows no tip.
            if (!string.IsNullOrEmpty(m_beginTextId))
            {
                UIRoot.Instance.ShowTop(m_beginTextId);
            }
        }

        public override void Close()
        {
            base.Close();
            SoundManager.Instance.PlayEffect(SoundName.button);
        }
    }
}
