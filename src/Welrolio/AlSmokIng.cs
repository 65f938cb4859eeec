/*
 * Loops a spark-then-smoke animation for as long as the object is enabled. Enabling builds the
 * looping sequence and disabling kills it, so the animation restarts from the spark each time the
 * object is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlSmokIng : MonoBehaviour
    {
        public Image m_sparkImage;
        public PlayFrameBySprites m_smokingImage;

        Sequence smokeSeq;

        void OnEnable()
        {
            SmokingAction();
        }

        void OnDisable()
        {
            smokeSeq.Kill(false);
        }


        public void SmokingAction()
        {
            // Any running sequence is killed before a new one is built, so repeated calls never
            // stack loops.
            smokeSeq.Kill(false);
            smokeSeq = DOTween.Sequence();
            smokeSeq.Append(m_sparkImage.Show());
            smokeSeq.AppendInterval(1);
            smokeSeq.Append(m_sparkImage.Hide());
            smokeSeq.AppendCallback(delegate ()
            {
                m_smokingImage.Show();
            });

            smokeSeq.AppendInterval(1);
            smokeSeq.AppendCallback(delegate ()
            {
                m_smokingImage.Play();
            });
            smokeSeq.AppendInterval(5);
            // The sequence loops forever, and each loop takes about seven seconds plus the show
            // and hide tween times.
            smokeSeq.SetLoops(-1);
        }
    }
}
