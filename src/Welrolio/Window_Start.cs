/*
 * Title screen that shows the main menu, mission selection, sound toggle and language-dependent
 * title art, and launches play. Starting goes from GoStartGame through the intro animation (only
 * the first time) to ShowStartCg. That method either runs the first-run typed text and CG ending
 * in BeginGame at mission 0, or runs GoGame at the last saved mission, possibly after a
 * delete-save prompt. Both end paths block input on the loading background, fade the shade image
 * in with DOTween, start the mission and close this window. setLanguage picks the sprites and
 * shares m_NowLanguage with RefreshLanguage, so work is redone only after a language change.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class Window_Start : WindowBase
    {
        public Image m_MissionImage;
        public Image m_MissionLock;
        public Image m_MoreGameTrigger;
        public Image m_soundImage;
        public Text m_MissionName;
        public Sprite[] m_MissionSprites;
        public RectTransform m_BgTrans;
        public RectTransform m_MaskTrans;
        public GameObject m_MissionSelectPanel;
        
        /// <summary>
        /// Index into m_MissionSprites of the shown mission; seeded from
        /// GameDataManager.LastMission in Init unless that is -1, otherwise it stays 0.
        /// </summary>
        int m_SelectIndex;
        /// <summary>
        /// Language the title sprites were last chosen for; written by setLanguage.
        /// </summary>
        int m_NowLanguage;

        public Sprite[] soundSprite;
        public Sprite[] m_titleSprite;
        public Sprite[] m_moreGameSprite;
        public Image m_moreGameImage;
        public Image m_shadeImage;
        //动画
        public Animation m_StartBtnAnim;
        public WindowStartAnim m_StartAnim;
        public FirstStartAnim m_CGAnim;
        //ios
        public GameObject m_MoreGameObj;
        public GameObject m_LinkObj;
        public GameObject m_BanHaoObj;
        public GameObject m_GiftObj;
        public GameObject m_LinkIconObj;
        public Text m_typeText;
        public Image m_androidGift;
        public Image m_iosGift;
        /// <summary>
        /// Taps on the iOS gift spot; never reset, so the count keeps growing across all taps.
        /// </summary>
        private int m_touchCount;
        public Image m_logImage2;
        public Image m_logImage3;
        public override void Init(WindowName Name)
		{
            Debug.Log("2020-----Welrolio--Init-");
            base.Init(Name);
            // -1 means no mission was saved, and the selection then keeps its default of 0.
            if (GameDataManager.LastMission != -1)
            {
                m_SelectIndex = GameDataManager.LastMission;
            }
            SoundManager.Instance.PlayBGM(SoundName.manBgm);
            // soundSprite[0] is the on icon and soundSprite[1] the off icon, the same mapping
            // Btn_SoundClick uses.
            if (GameDataManager.IsOpenSound)
            {
                m_soundImage.sprite = soundSprite[0];
            }
            else
            {
                m_soundImage.sprite = soundSprite[1];
            }
            m_soundImage.SetNativeSize();

            setLanguage();
            // Later calls win over earlier ones: both gift images, the gift object and the second
            // logo end hidden, while the link icon and the third logo end shown.
            m_androidGift.SetActive(false);
            m_iosGift.SetActive(true);
            m_androidGift.SetActive(false);
            m_iosGift.SetActive(false);
            m_GiftObj.SetActive(false);
            m_LinkIconObj.SetActive(true);
            m_logImage2.SetActive(false);
            m_logImage3.SetActive(true);
        }

        private void Start()
        {
            Debug.Log("2020-----Welrolio--Start-");
            m_StartBtnAnim.Play();
        }

        public void setLanguage()
        {
            // Caching here makes a following RefreshLanguage a no-op until the language changes
            // again.
            m_NowLanguage = GameDataManager.Language;
            Debug.Log("m_NowLanguage ="+m_NowLanguage);
            // Language 1 uses sprite slot 0, language 6 slot 2 and every other value slot 1, so
            // both sprite arrays need at least three entries.
            if (m_NowLanguage == 1)
            {
                m_logImage3.sprite = m_titleSprite[0];
                m_moreGameImage.sprite = m_moreGameSprite[0];
            }
            else if (m_NowLanguage == 6)
            {
                m_logImage3.sprite = m_titleSprite[2];
                m_moreGameImage.sprite = m_moreGameSprite[2];
            }
            else
            {
                m_logImage3.sprite = m_titleSprite[1];
                m_moreGameImage.sprite = m_moreGameSprite[1];
            }
            // SetNativeSize resizes each image to its new sprite, since the sprites can differ in
            // size from one language to another.
            m_moreGameImage.SetNativeSize();
            m_logImage3.SetNativeSize();
        }
        public override void Open()
        {
            Debug.Log("2020-----Welrolio--Open-");
            base.Open();
            RefreshLanguage();
            // The trigger is only enabled here, when the server reply has arrived and ads are
            // shown; Open never disables it.
            if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
            {
                m_MoreGameTrigger.enabled = true;
            }
            UIRoot.Instance.m_fingerHint.stopShowFinger();
            // GoGame and BeginGame leave the shade faded to opaque before closing this window, so
            // InVisiable is called on it whenever the window reopens.
            m_shadeImage.InVisiable();
        }

        public void RefreshLanguage()
        {
            Debug.Log("2020-----Welrolio--RefreshLanguage-");
            // Called from the settings window after a language change; it re-chooses sprites only
            // when the language differs from the one cached by setLanguage.
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }
            else
            {
                m_NowLanguage = GameDataManager.Language;
                setLanguage();
            }
        }
        public void DeleteSave()
        {
            // Logs whether a mission has been passed before the save is wiped.
            Debug.Log("==="+GameDataManager.IsPassMission());
            GameDataManager.DeleteSave();
        }

        public void RefreshMission(int index)
        {
            Debug.Log("2020-----Welrolio--RefreshMission-");
            m_SelectIndex = index;
            m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
            // A mission unlocks through a saved setting named Mission plus its index, read with a
            // default of false, so a mission with no saved entry shows the lock.
            if (GameDataManager.GetSetttingData("Mission" + index, false))
            {
                m_MissionLock.enabled = false;
            }
            else
            {
                m_MissionLock.enabled = true;
            }
        }

        public void Btn_Like()
        {
            Debug.Log("2020-----Welrolio--Btn_Like-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_MoreGame()
        {
            Debug.Log("2020-----Welrolio--Btn_MoreGame-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.MoreGameUrl);
        }

        public void Btn_Store()
        {
            Debug.Log("2020-----Welrolio--Btn_Store-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_SettingClick()
        {
            Debug.Log("2020-----Welrolio--Btn_SettingClick-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The settings window opened from the title screen has its horizontal group hidden.
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
        }

        public void Btn_Restore()
        {
            Debug.Log("2020-----Welrolio--Btn_Restore-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Restores purchases with a null callback, so nothing in this window reacts to the
            // result.
            IAPManager.Instance.RestoreTransaction(null);
        }

        public void Btn_MissionNext(int value)
        {
            Debug.Log("2020-----Welrolio--Btn_MissionNext-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Wraps both ways; adding the length keeps the sum non-negative for steps down to
            // minus the length, so with 9 sprites, index 0 and value -1 the result is (0 - 1 + 9)
            // % 9 = 8.
            m_SelectIndex = (m_SelectIndex + value + m_MissionSprites.Length) % m_MissionSprites.Length;
            RefreshMission(m_SelectIndex);
        }

        public void Btn_SoundClick()
        {
            if (GameDataManager.IsOpenSound)
            {
                GameDataManager.IsOpenSound = false;
                SoundManager.Instance.PauseBGM();
                m_soundImage.sprite = soundSprite[1];
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                SoundManager.Instance.PlayBGM();
                m_soundImage.sprite = soundSprite[0];
            }
            m_soundImage.SetNativeSize();
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_DeleteMissionInfo()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Passes this window to the confirm window's delete-save prompt.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
        }

    	public void Btn_OpenMissionPanel()
        {
			GoStartGame();
        }
        
        public void GoStartGame()
        {
            Debug.Log("2020-----Welrolio--GoStartGame-");
            // Sets the SDK's network check flag before either start path runs.
            NorvarioSDK.Instance.StartNetWorkCheck = true;
            // isShow turns true only when the intro animation ends, so the animation plays on the
            // first start and is skipped on later ones.
            if (!m_StartAnim.isShow)
            {
                ShowStartAnim(delegate
                {
                    ShowStartCg();
                });
            }
            else
            {
                ShowStartCg();
            }
        }

        public void TouchGiftBag()
        {
            Window_GiftKey.OpenWindow();
        }

        private void ShowStartCg()
        {
            Debug.Log("2020-----Welrolio--ShowStartCg-");
            // A FirstAnim flag that is false or was never saved sends the player through the typed
            // intro and CG; this class never sets that flag itself.
            if (!GameDataManager.GetSetttingData("FirstAnim", false))
            {
                BlankScreen();
            }
            else
            {
                // With a passed mission in the save the player is asked first: the first callback
                // wipes the save and replays the intro, and the second keeps the save and
                // continues.
                if (GameDataManager.IsPassMission())
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).DeleteGameSave(delegate
                    {
                        GameDataManager.DeleteSave();
                        BlankScreen();
                    }, delegate
                    {
                        GoGame();
                    });
                }
                else
                {
                    GoGame();
                }
            }
        }

        private void GoGame()
        {
            Debug.Log("2020-----Welrolio--GoGame-");
            // Input is blocked on the loading background for the one-second fade and released in
            // the callback right after the mission starts.
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Sequence seq = DOTween.Sequence();
            seq.Append(m_shadeImage.DOFade(1f, 1f)).AppendCallback(delegate
            {
                // Continues from the saved LastMission, unlike BeginGame, which always starts
                // mission 0.
                GameManager.Instance.StartMission(GameDataManager.LastMission);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                WindowManager.Instance.CloseWindow(WindowName.Window_Start, true);
            });
        }

        public void ShowStartAnim(Action call)
        {
            Debug.Log("2020-----Welrolio--ShowStartAnim-");
            // The end callback is assigned right after Play and runs only when the animation
            // finishes, so it still sees this call's delegate; a later ShowStartAnim replaces it.
            m_StartAnim.m_Anim.Play();
            //传入动画回调，动画执行完调用
            m_StartAnim.OnAnimEndCall = delegate
            {
                m_StartAnim.isShow = true;
                if (call != null)
                {
                    call();
                }
            };
        }

        public void Btn_CloseMissionPanel()
        {
            Debug.Log("2020-----Welrolio--Btn_CloseMissionPanel-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            m_MissionSelectPanel.SetActive(false);
        }

        public void Btn_DeleteInfos()
        {
            DeleteSave();
        }

        public void Btn_addGold()
        {
            // Adds 100 gold directly, with no cost or check.
            GameDataManager.Gold += 100;
        }

        public void Btn_OpenConsolo()
        {
            Debug.Log("2020-----Welrolio--Btn_OpenConsolo-");
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
            // Adds the on-screen log component once; later presses reopen its window through
            // m_DrawWindow instead of adding a duplicate.
            if (GameManager.Instance.GetComponent<LogToScreen>() == null)
            {
                GameManager.Instance.gameObject.AddComponent<LogToScreen>();
            }
            else
            {
                GameManager.Instance.GetComponent<LogToScreen>().m_DrawWindow = true;
            }
            // Writes Mission1Finish and the keys Mission0 to Mission8 as "1", the same Mission
            // keys RefreshMission reads for its lock.
            GameDataManager.SaveSetting("Mission1Finish", "1");
            for (int i = 0; i < 9; i++)
            {
                GameDataManager.SaveSetting("Mission" + i, "1");
            }
        }

        public void Btn_OpenPolicy()
        {
            Debug.Log("2020-----Welrolio--Btn_OpenPolicy-");
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.UrlPolicy);
        }

        void BlankScreen()
        {
            Debug.Log("2020-----Welrolio--BlankScreen-");
            // The shade catches raycasts for the whole intro, so buttons beneath it can't be
            // pressed until the final callback releases it.
            m_shadeImage.raycastTarget = true;

            float flashTime = 0.2f;
            Sequence seq = DOTween.Sequence();
            seq.Append(m_shadeImage.DOFade(1, 0.5f));
            string str = LanguageManager.Instance.GetText("541");
            // Types at 0.2 seconds per character; a 20-character text takes 4 seconds, so with the
            // 0.5 s fade, 2 s pause and 1 s hide the CG starts about 7.5 seconds in.
            seq.Append(m_typeText.DOText(str, flashTime * str.Length).SetEase(Ease.Linear));
            seq.AppendInterval(2);
            seq.Append(m_typeText.Hide(1));
            seq.AppendCallback(delegate
            {
                m_shadeImage.raycastTarget = false;
                m_shadeImage.DOFade(0, 0.5f);
                // The CG object is activated before ShowAnim, and ShowAnim's end callback starts
                // the first mission through BeginGame.
                m_CGAnim.gameObject.SetActive(true);
                m_CGAnim.ShowAnim(delegate
                {
                    BeginGame();
                });
            });
        }

        void BeginGame()
        {
            Debug.Log("2020-----Welrolio--BeginGame-");
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Sequence seq = DOTween.Sequence();
            seq.Append(m_shadeImage.DOFade(1f, 0.5f)).AppendCallback(delegate
            {
                // The intro path always starts mission 0, whatever LastMission holds.
                GameManager.Instance.StartMission(0);

                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                WindowManager.Instance.CloseWindow(WindowName.Window_Start, true);
            });
        }

        public void OnClickIosGift()
        {
            m_touchCount++;
            // Opens the gift key window on taps 15, 30, 45 and so on.
            if (m_touchCount % 15 == 0)
            {
                Window_GiftKey.OpenWindow();
            }
        }
    }
}
