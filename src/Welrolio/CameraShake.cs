/*
 * Shakes this object while the public shake timer counts down in seconds. On the first shaking
 * frame it records the local position, then each frame it offsets the position randomly by up to
 * m_ShakeAmount on x and y, and it puts the object back when the timer runs out.
 */
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 屏幕震动
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        /// <summary>
        /// 剩余震动时间(秒)
        /// </summary>
        public float shake;
        /// <summary>
        /// 震动幅度
        /// </summary>
        public float m_ShakeAmount = 10f;

        private Vector3 m_OriginalPos;
        private bool m_IsShaking;

        private void Update()
        {
            if (shake > 0)
            {
                if (!m_IsShaking)
                {
                    // Captured once per shake, so adding time mid-shake extends the shake without
                    // drifting from the true position.
                    m_OriginalPos = transform.localPosition;
                    m_IsShaking = true;
                }
                // Each axis gets an offset in [-m_ShakeAmount, m_ShakeAmount], e.g. up to ±10 with
                // the default amount.
                transform.localPosition = m_OriginalPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * m_ShakeAmount;
                shake -= Time.deltaTime;
            }
            else if (m_IsShaking)
            {
                // The timer can end slightly below zero after the last subtraction, so it is
                // reset.
                shake = 0;
                transform.localPosition = m_OriginalPos;
                m_IsShaking = false;
            }
        }
    }
}
