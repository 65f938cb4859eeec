using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlSmokIng : MonoBehaviour
    {
        public Image m_sparkImage;
        public PlayFrameBySprites m_smokingImage;

        Sequence somkSeq;

        void OnEnable()
        {
            SmokingAction();
        }

        void OnDisable()
        {
            somkSeq.Kill(false);
        }


        public void SmokingAction()
        {
            somkSeq.Kill(false);
            somkSeq = DOTween.Sequence();
            somkSeq.Append(m_sparkImage.Show());
            somkSeq.AppendInterval(1);
            somkSeq.Append(m_sparkImage.Hide());
            somkSeq.AppendCallback(delegate ()
            {
                m_smokingImage.Show();
            });

            somkSeq.AppendInterval(1);
            somkSeq.AppendCallback(delegate ()
            {
                m_smokingImage.Play();
            });
            somkSeq.AppendInterval(5);
            somkSeq.SetLoops(-1);
        }
    }
}
