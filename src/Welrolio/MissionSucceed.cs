/*
 * Plays the escape ending as a chain of scripted scenes. Each chat's completion callback starts
 * the next step, so Stalemates, Turmoil, TurmoilPeople and goMissionInlet always run in that order
 * once Open's chat closes. Scene swaps happen behind m_shadeImage: a sequence fades the shade in,
 * toggles scene objects in a callback, then fades it out, so objects never switch in view. The
 * recording waveform loops only while one chat runs. The last step saves progress and then shows
 * the game-over panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class MissionSucceed : MissionBase
    {
        /// <summary>
        /// Two waveform strips scrolled together; BeginRecord's reset puts strip 1 exactly one
        /// strip-0 width to the right of strip 0.
        /// </summary>
        public Image[] m_recordWaveformImage;
        public Image m_recordImage;
        /// <summary>
        /// Kept so StopRecord can kill the endless loop; it stays null until BeginRecord has run.
        /// </summary>
        public Sequence recorSeq;

        public GameObject m_speakPeople;
        public GameObject m_stalematesPeople;
        public Image m_shadeImage;
        public Image m_weaponPoliceImage;
        public Image m_weaponPrisonerImage;
        public Image m_superintendentRoomImage;



        public Image m_missionInlet;

        public Text m_overText;
        public Image[] m_turmoilPeopleImage;

        public GameObject m_overObject;
        public override void Init(MissionName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            base.Open();

            // The ending story starts only after this opening chat closes.
            Window_Chat.ChargeStartChat("10162", () =>
            {
                Stalemates();
            });
        }

        public void OnClickSkip()
        {
            Btn_OnClickBack("MissionInlet");
        }


        void BeginRecord()
        {
            m_recordImage.SetActive(true);
            // Each loop slides strip 0 left by its own width and strip 1 to x = 0 over 10 seconds,
            // waits those 10 seconds, then snaps both back with zero-length tweens. For example,
            // with a 400-wide strip, strip 0 goes from 0 to -400 while strip 1 goes from 400 to 0,
            // so the scroll repeats seamlessly.
            recorSeq = DOTween.Sequence();
            int moveTime = 10;
            recorSeq.AppendCallback(delegate ()
            {
                m_recordWaveformImage[0].rectTransform.DOLocalMoveX(
                    -m_recordWaveformImage[0].rectTransform.sizeDelta.x, moveTime).SetEase(Ease.Linear);

                m_recordWaveformImage[1].rectTransform.DOLocalMoveX(
                    0, moveTime).SetEase(Ease.Linear);
            });

            recorSeq.AppendInterval(moveTime);
            recorSeq.AppendCallback(delegate ()
            {
                m_recordWaveformImage[0].rectTransform.DOLocalMoveX(0, 0).SetEase(Ease.Linear);

                m_recordWaveformImage[1].rectTransform.DOLocalMoveX(
                    m_recordWaveformImage[0].rectTransform.sizeDelta.x, 0).SetEase(Ease.Linear);
            });
            // -1 loops forever, so StopRecord must be called to end it.
            recorSeq.SetLoops(-1, LoopType.Restart);
        }

        void StopRecord()
        {
            // Kill(false) stops without jumping to the end, so the strips stay where they were
            // when the panel hides.
            recorSeq.Kill(false);
            m_recordImage.SetActive(false);
        }

        //僵持
        void Stalemates()
        {
            // Hides the common and bag windows so they do not cover the ending; nothing here shows
            // them again.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive(false);
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive(false);
            Sequence seq = DOTween.Sequence();
            // Show and Hide return tweens, so appending them makes each callback wait until the
            // fade has finished.
            seq.Append(m_shadeImage.Show());
            seq.AppendCallback(delegate ()
            {
                m_speakPeople.SetActive(false);
                m_stalematesPeople.SetActive(true);
            });

            seq.Append(m_shadeImage.Hide());
            seq.AppendCallback(delegate ()
            {
                // The recording runs exactly while chat 10198 is open: it starts before that chat
                // and stops in its callback.
                Window_Chat.ChargeStartChat("10197", () =>
                {
                    BeginRecord();
                    Window_Chat.ChargeStartChat("10198", () =>
                    {
                        StopRecord();
                        Window_Chat.ChargeStartChat("10199", () =>
                        {

                            Turmoil();
                        });
                    });
                });
            });

        }

        void Turmoil()
        {
            for (int i = 0; i < m_turmoilPeopleImage.Length; i++)
            {
                // Every turmoil image needs a PlayFrameBySprites component for its frame
                // animation.
                m_turmoilPeopleImage[i].GetComponent<PlayFrameBySprites>().Play();
            }

            Window_Chat.ChargeStartChat("10164", () =>
            {
                TurmoilPeople();
            });


        }

        void TurmoilPeople()
        {
            Sequence seq = DOTween.Sequence();
            // Waits 2 s, slides both weapons over 1.5 s, then waits another 2 s so the slide
            // finishes before the shade covers the scene.
            seq.AppendInterval(2f);
            seq.AppendCallback(delegate ()
            {
                m_weaponPoliceImage.rectTransform.DOLocalMoveX(-110, 1.5f);
                m_weaponPrisonerImage.rectTransform.DOLocalMoveX(-390, 1.5f);
            });
            seq.AppendInterval(2f);
            seq.Append(m_shadeImage.Show());
            seq.AppendCallback(delegate ()
            {
                m_stalematesPeople.SetActive(false);
                m_superintendentRoomImage.SetActive(true);
            });
            seq.Append(m_shadeImage.Hide());
            seq.AppendCallback(delegate ()
            {
                Window_Chat.ChargeStartChat("10165", () =>
                {

                    goMissionInlet();
                });
            });
        }
        void goMissionInlet()
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(m_shadeImage.Show());
            seq.AppendCallback(delegate ()
            {
                m_missionInlet.SetActive(true);
                m_superintendentRoomImage.SetActive(false);
            });
            seq.Append(m_shadeImage.Hide());
            seq.AppendCallback(delegate ()
            {
                Window_Chat.ChargeStartChat("10166", () =>
                {
                    // A final fade-in; the mission flags are saved only once it completes.
                    m_shadeImage.Show().OnComplete(() =>
                    {
                        // Points the last-mission record back at the inlet and stores the pass
                        // flag before the game-over panel appears.
                        GameDataManager.LastMission = (int)MissionName.MissionInlet;
                        GameDataManager.SaveSetting("AlPassMission", "1");
                        // ShowGameOver fades the shade in again and activates the panel only when
                        // that fade completes.
                        ShowGameOver();
                    });
                });
            });
        }

        public void GoHome()
        {
            GameManager.Instance.BackToStart();
        }

        /// <summary>
        /// 制作人_新浪微博
        /// </summary>
        public void OnClickSina()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // Plays the button sound, then opens an external profile page in the system browser.
            Application.OpenURL("https://weibo.example/p/0000000000/");
        }
        /// <summary>
        /// 制作人_taptap
        /// </summary>
        public void OnClickTapTap()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL("https://taptap.example/developer/00000");
        }
        public void ShowGameOver()
        {
            m_shadeImage.Show().OnComplete(() =>
            {
                m_overObject.SetActive(true);
            });
        }

    }
}
