/*
 * Keeps the game's mission screens, stacked panels and pop-ups in one component that is created on
 * first use on the GameManager object, with caches keyed by name. Init must run first. It takes
 * the two UI parents from UIRoot and starts an asynchronous prefab load for every MissionName
 * value. OpenMission loads any prefab that is not yet cached synchronously. Only one mission is
 * current at a time, panels close newest first from a stack, and the last element of the pop-up
 * list is the one on top; every pop-up change recomputes the shared overlay through
 * UIRoot.ShowPops or HidePops.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
	public class MissionManager : MonoBehaviour
	{
		private static MissionManager m_Instance;

		/// <summary>
		/// Created on first access by adding the component to the GameManager's object, so the
		/// manager lives on that object.
		/// </summary>
		public static MissionManager Instance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
				}

				return m_Instance;
			}
		}

		/// <summary>
		/// Bag pop-ups keyed by the name passed to OpenBagPop; entries are removed only by
		/// DestroyBagPop and ClearAll.
		/// </summary>
		private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
		/// <summary>
		/// Pop-ups keyed by GameObject name; an object registered here is parented to the pop panel
		/// once and removed only by ClearAll.
		/// </summary>
		private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
		/// <summary>
		/// Mission instances, reused when reopened unless the mission's m_CloseDestroy flag makes
		/// CloseMissionNow drop it.
		/// </summary>
		private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
		/// <summary>
		/// Prefabs keyed by asset name, filled both by the async loads in Init and by the
		/// synchronous fallback in OpenMission; both paths lock it.
		/// </summary>
		private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

		/// <summary>
		/// Opened panels; the top one is the panel ClosePanel closes next.
		/// </summary>
		private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
		/// <summary>
		/// Open pop-ups in display order with the last element on top; a reopened pop-up is moved
		/// to the end rather than added twice.
		/// </summary>
		private List<PopBase> m_OpenedPops = new List<PopBase>();

		public RectTransform m_MissionPanel { get; private set; }	
		public RectTransform m_PopPanel { get; private set; }
		public MissionBase m_MissionNow { get; private set; }

		public void Init()
		{
			m_MissionPanel = UIRoot.Instance.m_MissionPanel;
			m_PopPanel = UIRoot.Instance.m_PopPanel;

			 
			// Keeps the first prefab stored per asset name, so a later async completion for a
			// mission that OpenMission already loaded is ignored instead of throwing on a
			// duplicate key.
			LoadFinishCallBack loadFinishCallBack = (asset) =>
			{
				lock (m_MissionPrefabDic)
				{
					if (m_MissionPrefabDic.ContainsKey(asset.name))
					{
						return;
					}

					m_MissionPrefabDic.Add(asset.name, asset as GameObject);
				}
			};
			//非统包预载AssetBundle部分
			string[] missionNameArray = Enum.GetNames(typeof(MissionName));
			// One async load per MissionName value, using the enum name as the asset name; the
			// loads run as coroutines on this component and may finish in any order.
			for (int i = 0; i < missionNameArray.Length; i++)
			{
				StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.welrolioprefabs, missionNameArray[i], loadFinishCallBack));
			}
		}

		/// <summary>
		/// Destroys every cached mission, pop-up and bag pop-up object and empties those three
		/// caches; the prefab cache, m_MissionNow, the panel stack and the open pop-up list are
		/// left as they are.
		/// </summary>
		public void ClearAll()
		{
			foreach (KeyValuePair<string, BagPopBase> keyValue in m_BagPopDic)
			{
				Destroy(keyValue.Value.gameObject);
			}

			foreach (KeyValuePair<MissionName, MissionBase> keyValue in m_MissionDic)
			{
				Destroy(keyValue.Value.gameObject);
			}

			foreach (KeyValuePair<string, PopBase> keyValue in m_PopDic)
			{
				Destroy(keyValue.Value.gameObject);
			}

			m_BagPopDic.Clear();
			m_MissionDic.Clear();
			m_PopDic.Clear();
		}


        #region Mission

        /// <summary>
        /// Order matters here. The last-mission record is written first (except for
        /// MissionSucceed), the loading screen is shown, and the current mission is closed before
        /// the new one is looked up. A cached instance is reopened as is. Otherwise the prefab
        /// comes from the cache or a synchronous load, then is instantiated under m_MissionPanel
        /// and initialised with its name before being cached.
        /// </summary>
        public void OpenMission(MissionName Name)
        {
            if (!Name.Equals(MissionName.MissionSucceed))
            {
                GameDataManager.LastMission = (int)Name;
            }
 
            UIRoot.Instance.ShowLoading();
            if (null != m_MissionNow)
            {
                CloseMissionNow();
            }

            // Only logs when the setting keyed by "Mission" plus the enum's integer value is
            // false; nothing else depends on it.
            if (GameDataManager.GetSetttingData("Mission" + (int)Name, false) == false)
            {
                Debug.Log("2020-----Welrolio---OpenMission--------1" + Name.ToString());
            }

            MissionBase MissionBase;
            if (!m_MissionDic.TryGetValue(Name, out MissionBase))
            {
                Debug.Log("2020-----Welrolio---OpenMission--------2" + Name.ToString());
                GameObject prefab;
                lock (m_MissionPrefabDic)
                {
                    if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out prefab))
                    {
                        prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.welrolioprefabs, Name.ToString());
                        m_MissionPrefabDic.Add(Name.ToString(), prefab);
                    }
                }
                // The prefab's root must carry a MissionBase component, and SetParent with false
                // keeps its local layout under the panel.
                MissionBase = GameObject.Instantiate<GameObject>(prefab).GetComponent<MissionBase>();
                MissionBase.transform.SetParent(m_MissionPanel, false);
                MissionBase.Init(Name);
                m_MissionDic.Add(Name, MissionBase);
            }
            Debug.Log("2020-----Welrolio---OpenMission--------3");
            m_MissionNow = MissionBase;
            MissionBase.Open();

            // Plays the tips animation only if the common window exists.
            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (common)
            {
                common.PlayTipsAnimation();
            }
        }

        /// <summary>
        /// Needs a current mission. Close runs first. A mission flagged m_CloseDestroy is then
        /// removed from the cache and destroyed, so the next OpenMission for it builds a fresh
        /// instance.
        /// </summary>
        public void CloseMissionNow()
        {
            Debug.Log("2020-----Welrolio---CloseMissionNow--------3");
            m_MissionNow.Close();
            if (m_MissionNow.m_CloseDestroy)
            {
                m_MissionDic.Remove(m_MissionNow.m_MissionName);
                Destroy(m_MissionNow.gameObject);
            }

            m_MissionNow = null;
        }


        #endregion

        #region Panel

        /// <summary>
        /// The panel is pushed before it opens, so ClosePanel can pop it while the black-screen
        /// transition is still pending. Flag index 0 selects that transition: Open runs inside the
        /// ShowBlack callback, and the black screen is then hidden.
        /// </summary>
        public void OpenPanel(PanelBase PanelBase)
        {
            Debug.Log("2020-----Welrolio---OpenPanel--------3");
            m_PanelCloseStacks.Push(PanelBase);
            if (PanelBase.m_IsDrakOpenClose[0])
            {
                UIRoot.Instance.ShowBlack(false, () =>
                {
                    PanelBase.Open();
                    UIRoot.Instance.HideBlack(false);
                });
            }
            else
            {
                PanelBase.Open();
            }
        }

        /// <summary>
        /// Closes the most recently opened panel, with flag index 1 choosing the black-screen
        /// transition; Stack.Pop throws if no panel is open.
        /// </summary>
        public void ClosePanel()
        {
            Debug.Log("2020-----Welrolio---ClosePanel--------3");
            PanelBase PanelBase = m_PanelCloseStacks.Pop();
            if (PanelBase.m_IsDrakOpenClose[1])
            {
                UIRoot.Instance.ShowBlack(false, () =>
                {
                    PanelBase.Close();
                    UIRoot.Instance.HideBlack(false);
                });
            }
            else
            {
                PanelBase.Close();
            }
        }

        /// <summary>
        /// Closes every stacked panel newest first, with no black-screen transition whatever the
        /// flags say.
        /// </summary>
        public void CloseAllPanel()
        {
            Debug.Log("2020-----Welrolio---CloseAllPanel--------3");
            while (m_PanelCloseStacks.Count > 0)
            {
                m_PanelCloseStacks.Pop().Close();
            }
        }

        #endregion

        #region Pop

        public void OpenPop(PopBase PopBase)
        {
            Debug.Log("2020-----Welrolio---OpenPop--------1");
            // Before showing the pop-up, calls the Android activity's fullVideo method with 0
            // through Unity's Java bridge.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call<string>("fullVideo", 0);
            }

            // The first open registers the pop-up by GameObject name and moves it under
            // m_PopPanel.
            if (!m_PopDic.ContainsKey(PopBase.name))
            {
                m_PopDic.Add(PopBase.name, PopBase);
                PopBase.transform.SetParent(m_PopPanel, false);
            }
            // Remove then Add moves a reopened pop-up to the top: with [A, B] open, reopening A
            // gives [B, A].
            m_OpenedPops.Remove(PopBase);
            m_OpenedPops.Add(PopBase);
            // The overlay flag is true if any open pop-up sets m_ShowFg, while size and position
            // come from the pop-up being opened.
            bool ShowFg = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                ShowFg |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(ShowFg, PopBase.GetComponent<RectTransform>().sizeDelta, PopBase.GetComponent<RectTransform>().anchoredPosition);
            PopBase.Open();
        }

        public void OpenBagPop(string BagPopName)
        {

            Debug.Log("2020-----Welrolio---OpenBagPop--------1");

            BagPopBase BagPopBase;
            // A bag pop-up is created on first use from the prefab named BagPopName, initialised
            // with that name, and kept for reuse.
            if (!m_BagPopDic.TryGetValue(BagPopName, out BagPopBase))
            {
                BagPopBase = GameObject.Instantiate<GameObject>(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.welrolioprefabs, BagPopName)).GetComponent<BagPopBase>();
                m_BagPopDic.Add(BagPopName, BagPopBase);
                BagPopBase.Init(BagPopName);
                BagPopBase.transform.SetParent(m_PopPanel, false);
            }
            m_OpenedPops.Remove(BagPopBase);
            m_OpenedPops.Add(BagPopBase);
            bool ShowFg = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                ShowFg |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(ShowFg, BagPopBase.GetComponent<RectTransform>().sizeDelta, BagPopBase.GetComponent<RectTransform>().anchoredPosition);
            BagPopBase.Open();
            GameDataManager.SaveOperationData("openBagPop" + BagPopName);//保存操作数据

        }

        /// <summary>
        /// Closes only the top pop-up. While the operation data "InletToothbrushLock" is false, a
        /// top pop-up whose m_OpenPopName is "OpenInletToothbrushLock" shakes instead and stays
        /// open.
        /// </summary>
        public void ClosePop()
        {
            Debug.Log("2020-----Welrolio---ClosePop--------1");

            if (m_OpenedPops.Count > 0)
            {
                Debug.Log("2020-----Welrolio---ClosePop--------2");
                if (!GameDataManager.GetOpreationData("InletToothbrushLock") && m_OpenedPops[m_OpenedPops.Count - 1].m_OpenPopName.Equals("OpenInletToothbrushLock"))
                {
                    Debug.Log("2020-----Welrolio---ClosePop--------3");
                    m_OpenedPops[m_OpenedPops.Count - 1].PopBaseShake();
                    return;
                }
                Debug.Log("2020-----Welrolio---ClosePop--------4");

                m_OpenedPops[m_OpenedPops.Count - 1].Close();
                Debug.Log("2020-----Welrolio---ClosePop--------5");
                m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
                Debug.Log("2020-----Welrolio---ClosePop--------6");
                // With no pop-ups left the overlay is hidden; otherwise it is rebuilt from the
                // remaining list, taking size and position from the new top.
                if (m_OpenedPops.Count <= 0)
                {
                    Debug.Log("2020-----Welrolio---ClosePop--------7");
                    UIRoot.Instance.HidePops();
                }
                else
                {
                    Debug.Log("2020-----Welrolio---ClosePop--------8");
                    bool ShowFg = false;
                    for (int i = 0; i < m_OpenedPops.Count; i++)
                    {
                        ShowFg |= m_OpenedPops[i].m_ShowFg;
                    }
                    Debug.Log("2020-----Welrolio---ClosePop--------9");
                    UIRoot.Instance.ShowPops(ShowFg, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().anchoredPosition);
                    Debug.Log("2020-----Welrolio---ClosePop--------10");
                }
            }

        }

        public bool isHavePop()
        {
            return m_OpenedPops.Count > 0;
        }

        /// <summary>
        /// Closes the pop-ups from bottom to top, then empties the list and hides the overlay once.
        /// </summary>
        public void CloseAllPop()
        {
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                m_OpenedPops[i].Close();
            }
            m_OpenedPops.Clear();
            UIRoot.Instance.HidePops();
        }

        /// <summary>
        /// Destroys and forgets a cached bag pop-up; unknown names are ignored.
        /// </summary>
        public void DestroyBagPop(string Name)
        {
            if (m_BagPopDic.ContainsKey(Name))
            {
                Destroy(m_BagPopDic[Name].gameObject);
                m_BagPopDic.Remove(Name);
            }
        }
        #endregion
    }
}
