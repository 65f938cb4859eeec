/*
 * Shows a pulsing finger hint once the player has been idle for a while. setShowFinger starts the
 * idle timer and stopShowFinger ends it. Each frame the timer grows, any press of the left mouse
 * button hides the finger and restarts the count, and after m_WaitTime seconds the finger appears
 * and pulses until the next press.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 长时间无操作时显示手指提示
    /// </summary>
    public class FingerHint : MonoBehaviour
    {
        public Image m_Finger;
        /// <summary>
        /// 无操作多少秒后提示
        /// </summary>
        public float m_WaitTime = 30f;

        private bool m_IsShowFinger;
        private float m_Timer;

        private void Update()
        {
            if (!m_IsShowFinger)
            {
                // While the hint is off the timer does not advance.
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                BeginFingerTime();
                return;
            }
            m_Timer += Time.deltaTime;
            // The activeSelf check means the pulse tween starts once per showing rather than every
            // frame.
            if (m_Timer >= m_WaitTime && !m_Finger.gameObject.activeSelf)
            {
                m_Finger.gameObject.SetActive(true);
                // Loops -1 repeats forever: the scale goes from 1 to 1.2 and back, 0.5 seconds
                // each way.
                m_Finger.rectTransform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// 开始计时提示
        /// </summary>
        public void setShowFinger()
        {
            m_IsShowFinger = true;
            BeginFingerTime();
        }

        /// <summary>
        /// 停止提示
        /// </summary>
        public void stopShowFinger()
        {
            m_IsShowFinger = false;
            HideFinger();
        }

        /// <summary>
        /// 重新计时
        /// </summary>
        public void BeginFingerTime()
        {
            m_Timer = 0;
            HideFinger();
        }

        private void HideFinger()
        {
            // The endless tween is killed before the scale is reset; otherwise it would keep
            // changing the scale.
            m_Finger.rectTransform.DOKill();
            m_Finger.rectTransform.localScale = Vector3.one;
            m_Finger.gameObject.SetActive(false);
        }
    }
}
