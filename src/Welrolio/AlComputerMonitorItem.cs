/*
 * Drives one monitor. StarTime fills the monitor's own Image over 10 seconds and raises
 * onClickTimeOver when it is full. Repeated OnClickPress calls between OnPointerDown and
 * OnClickRelease each add 0.01 to a progress ring, and a full ring raises onClickPressOver.
 * StopTime disarms both, so a finished or stopped monitor ignores presses and never times out.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class AlComputerMonitorItem : MonoBehaviour
    {
#pragma warning disable 0649
        public Image m_circleProgress;//进度
        public Image m_circleImage;//转圈圈背景


        bool isBeginTouch = false;//是否开始按下
        bool m_isStarTime = false;//开启计时
        public UnityEvent onClickPressOver = new UnityEvent();
        public UnityEvent onClickTimeOver = new UnityEvent();
        public void OnClickPress()
        {
            // Presses made with more than one finger on screen are ignored.
            if (Input.touchCount > 1)
            {
                return;
            }
            // Presses count only after pointer down while the timer is armed; 100 calls fill the
            // ring from 0.
            if (isBeginTouch && m_isStarTime)
            {
                m_circleProgress.Show();
                m_circleImage.Show();
                m_circleProgress.fillAmount += 0.01f;
                if (m_circleProgress.fillAmount >= 1)
                {
                    // Resets and disarms before invoking, so a handler that re-arms this same item
                    // in a new round is not undone afterwards.
                    m_circleProgress.fillAmount = 0;
                    StopTime();
                    onClickPressOver.Invoke();
                }
            }
        }



        public void OnClickRelease()
        {
            // Releasing discards the partial fill, so holds never add up across presses.
            isBeginTouch = false;
            m_circleImage.Hide();
            m_circleProgress.Hide();

            m_circleProgress.fillAmount = 0;
        }



        public void OnPointerDown()
        {
            isBeginTouch = true;
        }
#pragma warning restore 0649

        /// <summary>
        /// 计时
        /// </summary>
        public void StarTime()
        {
            m_isStarTime = true;
            m_circleProgress.fillAmount = 0;
            GetComponent<Image>().fillAmount = 0;
            //进行计时点击
            GetComponent<Image>().DOKill();
            GetComponent<Image>().DOFillAmount(1, 10.0f).OnComplete(delegate ()
            {
                onClickTimeOver.Invoke();
            });
        }

        public void StopTime()
        {
            // Killing the tween without completing it means its OnComplete never runs, so no
            // timeout is raised.
            GetComponent<Image>().DOKill();
            isBeginTouch = false;
            m_isStarTime = false;
            m_circleImage.Hide();
            m_circleProgress.fillAmount = 0;
            GetComponent<Image>().fillAmount = 0;


        }

    }
}
