/*
 * Mission screens: MissionBase is the root of one mission and caches the common and bag windows.
 * It initializes its popups and panels in Init, shows itself on Open, and hides everything through
 * MissionManager on Close. ChapterLock applies a stored raycast flag and color to an image, and
 * ChapterLocks groups them. The button handlers forward to MissionManager, GameManager and the
 * bag.
 */
using System;
using UnityEngine;

namespace Welrolio
{
    [Serializable]
    public class ChapterLocks
    {
        public ChapterLock[] m_Locks;
    }

    [Serializable]
    public class ChapterLock
    {
        public UnityEngine.UI.Image m_Trigger;
        public bool m_RayCast;
        /// <summary>
        /// Defaults to fully transparent white, so an image with no set color becomes invisible but
        /// still catches clicks if m_RayCast is true.
        /// </summary>
        public Color m_Color = new Color(1, 1, 1, 0);

        public void Init()
        {
            m_Trigger.raycastTarget = m_RayCast;
            m_Trigger.color = m_Color;
        }
    }

    public class MissionBase : MonoBehaviour
    {
        [HideInInspector]
        public ChapterOperationDatas[] m_OperationDatas;
        [HideInInspector]
        public ChapterLocks[] m_ChapterLocks;

        /// <summary>
        /// The last chapter index for which InitOperation ran; it starts at 0, so a first Open
        /// while GameDataManager.ChapterIndex is 0 skips InitOperation.
        /// </summary>
        private int m_ChapterIndex;
        public MissionName m_MissionName { get; private set; }
        public bool m_CloseDestroy = false;
        public PopBase[] m_Pops;
        public PanelBase[] m_Panels;

        public Window_Common m_Common { get; private set; }
        public Window_Bag m_Bag { get; private set; }

        public virtual void Init(MissionName Name)
        {
            Debug.Log("Init~~~~~~~~");
            m_MissionName = Name;
            m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Null arrays are skipped, and popups get an empty argument array.
            if (m_Pops != null)
            {
                for (int i = 0; i < m_Pops.Length; i++)
                {
                    m_Pops[i].Init(new string[0]);
                }
            }
            if (m_Panels != null)
            {
                for (int i = 0; i < m_Panels.Length; i++)
                {
                    m_Panels[i].Init();
                }
            }
            UIRoot.Instance.m_fingerHint.setShowFinger();
        }

        public void ShowTip(string tipId)
        {
            UIRoot.Instance.ShowTop(tipId);
        }

        /// <summary>
        /// Hook for subclasses; Open calls it whenever the chapter index has changed since the last
        /// Open.
        /// </summary>
        public virtual void InitOperation()
        {

        }

        public virtual void Open()
        {
            if (m_ChapterIndex != GameDataManager.ChapterIndex)
            {
                m_ChapterIndex = GameDataManager.ChapterIndex;
                InitOperation();

            }
            Debug.Log("2020-----Welrolio--MissionBase-----1");
            // Moving to the last sibling draws this mission above the other children of its
            // parent.
            this.transform.SetAsLastSibling();
            Debug.Log("2020-----Welrolio--MissionBase-----2");
            this.gameObject.SetActive(true);
            Debug.Log("2020-----Welrolio--MissionBase-----3");
            UIRoot.Instance.CloseLoading(true);
            Debug.Log("2020-----Welrolio--MissionBase-----4");
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            // The tips animation runs only when the common window is found.
            if (common)
            {
                Debug.Log("2020-----Welrolio--MissionBase-----5");
                common.PlayTipsAnimation();
            }
        }

        public virtual void Close()
        {
            this.gameObject.SetActive(false);
            // The mission is hidden before every open panel and popup is closed through the
            // manager.
            MissionManager.Instance.CloseAllPanel();
            MissionManager.Instance.CloseAllPop();
        }

        public void Btn_ClosePanel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePanel();
        }

        public void Btn_GoToMission(int MissionIndex)
        {
            GameManager.Instance.GoTo(MissionIndex, true);
        }

        public void Btn_DeleteItemName(string itemName)
        {
            m_Bag.DeleteItem(itemName);
        }

        public virtual void Btn_OnClickBack(string missionName)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Enum.Parse throws if missionName names no MissionName member; unlike
            // Btn_OnClickOpenMission, this path also plays the button sound.
            MissionName temp = (MissionName)Enum.Parse(typeof(MissionName), missionName);
            MissionManager.Instance.OpenMission(temp);
        }

        public virtual void Btn_OnClickOpenMission(string missionName)
        {
            MissionName temp = (MissionName)Enum.Parse(typeof(MissionName), missionName);
            MissionManager.Instance.OpenMission(temp);
        }
    }
}
