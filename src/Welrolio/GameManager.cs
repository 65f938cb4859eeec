/*
 * Boots the game from a MonoBehaviour. Awake starts async loads of every asset bundle, and a
 * coroutine waits until loading ends before calling Init. Init loads save data, builds the UI
 * root, initializes the window, mission, sound and language managers, records the current time,
 * and opens the start window behind the logo transition. The public methods then switch between
 * the start screen and missions, loading the matching save data and resetting the bag window.
 * Instance is set in Awake, so other code can reach it only after this component has awakened.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Welrolio
{

    /// <summary>
    /// 游戏管理类
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 静态实例
        /// </summary>
        public static GameManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            // Caps rendering at 30 frames per second. The other two settings favour background
            // loading and keep the app running when it loses focus.
            Application.targetFrameRate = 30;
            Application.backgroundLoadingPriority = ThreadPriority.High;
            Application.runInBackground = true;
            AssetBundleManager.Instance.Init();
            //1.加载所有的AB包
            foreach (AssetBundleNames item in Enum.GetValues(typeof(AssetBundleNames)))
            {
                // Each AssetBundleNames value starts its own async load, and none of them is
                // awaited here.
                AssetBundleManager.Instance.LoadAssetBundleAsync(item);
            }
            // Init has to wait for the bundles, because GameDataManager.Init and the UIRoot prefab
            // load read from them.
            StartCoroutine(WaitForLoadAllAssetBundles());
        }

        public void Init()
        {
            // Save data loads before the managers start, because LanguageManager.Init reads
            // GameDataManager.Language.
            GameDataManager.Init();

            GameObject ui = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.welrolioprefabs, "UIRoot");
            GameObject _UIRoot = GameObject.Instantiate(ui, transform);
            // The UIRoot prefab is instantiated as a child of this object and initialized before
            // WindowManager.
            _UIRoot.GetComponent<UIRoot>().Init();
            WindowManager.Instance.Init();
            MissionManager.Instance.Init();
            SoundManager.Instance.Init();
            LanguageManager.Instance.Init();

            // Runs after GameDataManager.Init because it reads and writes settings.
            ServerBackInfo();

            LogoTransition _LogoTransition = LogoTransition.OpenLogoTransition();
            _LogoTransition.IsGoStartWindow = true;
            // The start window opens through the transition's callback, not immediately.
            _LogoTransition.StartWindow(delegate ()
            {
                WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            });
        }

        /// <summary>
        /// 开始游戏动画
        /// </summary>
        public void StartGame()
        {
            Window_Start _Window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (_Window_Start != null)
            {
                // When the start window exists, its own GoStartGame continues the flow.
                _Window_Start.GoStartGame();
            }
            else
            {
                // Without a start window, the last played mission starts directly; -1 is handled
                // in StartMission.
                Instance.StartMission(GameDataManager.LastMission);
            }     
        }

        /// <summary>
        /// 显示主界面
        /// </summary>
        /// <param name="call"></param>
        public void ShowStartAnim(Action call)
        {
            Window_Start _Window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (_Window_Start != null)
            {
                _Window_Start.ShowStartAnim(call);
            }
            else
            {
                // Without a start window, the callback runs at once; a null callback is allowed.
                call?.Invoke();
            }
        }

        /// <summary>
        /// 开启关卡
        /// </summary>
        /// <param name="MissionIndex"></param>
        public void StartMission(int MissionIndex)
        {
            // -1 is the LastMission default, meaning nothing has been played yet, so mission 0
            // starts.
            if (MissionIndex == -1)
            {
                MissionIndex = 0;
            }

            Window_Bag _Window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            // If the bag window is not open, no mission is running, so save data always loads. If
            // it is open, data reloads and the bag resets only for a mission other than
            // LastMission.
            if (_Window_Bag == null)
            {
                GameDataManager.GetMissionDatas(MissionIndex);
            }
            else
            {
                if (MissionIndex != GameDataManager.LastMission)
                {
                    GameDataManager.GetMissionDatas(MissionIndex);
                    _Window_Bag.Clear();
                    _Window_Bag.ResetBagInfo();
                }
            }
            // Unless the "PickupHint" settings flag is "1", the just-loaded bag and mission data
            // are replaced with empty in-memory collections. The files stay until the next save
            // overwrites them.
            if (!GameDataManager.GetQuidData("PickupHint"))
            {
                GameDataManager.ClearData();
            }
            
            // The start window closes first, then the bag and common windows open, and only then
            // do the mission and the game music start.
            WindowManager.Instance.CloseWindow(WindowName.Window_Start, false);
            WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
            WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);

            MissionManager.Instance.OpenMission((MissionName)MissionIndex);
            SoundManager.Instance.PlayBGM(SoundName.gameBg);
        }

        /// <summary>
        /// Expects the bag window to be open. With IsSave false, LastMission is left unchanged. For
        /// example, GoTo(3) stores "Mission3" = "1" in settings and "Mission3over" = "1" in the
        /// mission data just loaded.
        /// </summary>
        public void GoTo(int MissionIndex, bool IsSave = true)
        {
            if (IsSave)
            {
                GameDataManager.LastMission = MissionIndex;
            }
            GameDataManager.GetMissionDatas(MissionIndex);
            Window_Bag _Window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            _Window_Bag.Clear();
            _Window_Bag.ResetBagInfo();
            MissionManager.Instance.OpenMission((MissionName)MissionIndex);

            //记录第N关是否通关
            GameDataManager.SaveSetting("Mission" + MissionIndex, "1");
            //通知已经通关了
            GameDataManager.SaveOperationData("Mission" + MissionIndex + "over");
            // The start window's mission display is refreshed only if that window exists.
            Window_Start _Window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            if (_Window_Start != null)
            {
                _Window_Start.RefreshMission(MissionIndex);
            }

        }

        public void BackToStart()
        {
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, false);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common, false);
            MissionManager.Instance.ClearAll();
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        private void OnDestroy()
        {
            // Releases every bundle and unused asset when this object is destroyed.
            AssetBundleManager.Instance.UnloadForce();
            AssetBundleManager.Instance.UnloadUnusedAssets();
        }

        /// <summary>
        /// 记录服务器返回的时间
        /// </summary>
        private void ServerBackInfo()
        {
            //获取当前时间
            TimeZone timeZone = TimeZone.CurrentTimeZone;
            // Takes seconds since the Unix epoch from the device clock, measured against the
            // local-time epoch. No network request is made here.
            DateTime dtStart = timeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            long time = ((DateTime.Now.Ticks - dtStart.Ticks) / 10000000);

            GameDataManager.ServerBackInfo = true;

            GameDataManager.ServerTime = time;

            // The bool overload treats any non-empty value as true, so storing "1" makes this
            // branch run once per settings file. After DeleteSave, the next launch records a new
            // InstallTime.
            if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
            {
                GameDataManager.SaveSetting("InstallTime", time.ToString());
                GameDataManager.SaveSetting("SaveInstallTime", "1");
                GameDataManager.IsOpenSound = true;
                GameDataManager.IsShowAd = true;
            }
        }

        /// <summary>
        /// 侦探仪 全局time.scale
        /// </summary>
        /// <param name="Scale"></param>
        public void GameTimeScale(float Scale)
        {
            Time.timeScale = Scale;

            // Both audio sources follow the time scale; for example, 0.5 halves both game speed
            // and pitch.
            SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
        }

        private IEnumerator WaitForLoadAllAssetBundles()
        {
            // Polls once per frame until the bundle loads report done.
            while (AssetBundleManager.Instance.IsLoadAseetBundle)
            {
                yield return 0;
            }
            Init();
        }

        /// <summary>
        /// HOME键交互
        /// </summary>
        /// <param name="value"></param>
        private void OnApplicationPause(bool value)
        {
            if (value && !IAPManager.Instance.m_IsPurchasing)
            {
            }
        }
    }
}
