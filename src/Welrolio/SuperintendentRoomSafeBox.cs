/*
 * Safe made of gears: pressing one gear with TouchGearTurn spins all the others, each at its own
 * speed, until TouchExitGearTurn stops them. On release, each gear's angle is snapped to the step
 * of 360 / m_MaxKey degrees at or below the rounded angle. The step is stored in m_MyKey and the
 * gear is animated to it. Each finished snap calls CheckUpLock, which opens the lock when m_MyKey
 * equals m_Key. CloseInit keeps the starting values for LockReset.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Welrolio
{
    public class SuperintendentRoomSafeBox : LockBase
    {
        public int m_MaxKey;
        public int[] m_Key;
        public int[] m_MyKey;
        private int[] m_initKey;

        /// <summary>
        /// Seconds per full turn, one entry per gear.
        /// </summary>
        private float[] m_rotateTime = { 8, 4, 2, 2 };

        /// <summary>
        /// Degrees per step: m_MaxKey 8 gives 45, and integer division drops remainders, so 7 gives
        /// 51.
        /// </summary>
        protected int m_Power;  //累加度数

        /// <summary>
        /// Sequence that starts the spins; it is killed on every press and release.
        /// </summary>
        private Sequence seq;

        private bool m_isTouch = false;

        //转动的翅膀
        public RectTransform[] m_roatateTrans;

        protected override void OpenInit()
        {
            // Transform.Rotate adds to the current angle rather than setting it.
            m_Power = 360 / m_MaxKey;
            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                m_roatateTrans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
            }
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            // Snapshot of the starting values, taken before any turn, for LockReset.
            m_initKey = new int[m_MyKey.Length];
            m_MyKey.CopyTo(m_initKey, 0);

            m_Power = 360 / m_MaxKey;
            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                m_roatateTrans[i].Rotate(new Vector3(0, 0, m_Power * m_initKey[i]));
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {

        }

        //按下执行
        public void TouchGearTurn(int index)
        {
            // Pressing gear 0 is ignored.
            if (index == 0)
            {
                return;
            }
            m_isTouch = true;
            seq.Kill();

            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                m_roatateTrans[i].DOPause();
            }
            seq = DOTween.Sequence();
            // The callback starts a relative full turn on every gear except the pressed one, with
            // linear easing for a constant speed.
            seq.AppendCallback(() =>
            {
                for (int i = 0; i < m_roatateTrans.Length; i++)
                {
                    if (i != index)
                    {
                        m_roatateTrans[i].DORotate(new Vector3(0, 0, 360), m_rotateTime[i], RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
                    }
                }
            });

            seq.SetLoops(-1);
        }

        public void TouchExitGearTurn(int index)
        {
            // Ignores a release that has no matching press, such as after pressing gear 0.
            if (!m_isTouch)
            {
                return;
            }
            seq.Kill();
            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                m_roatateTrans[i].DOPause();
            }
            SetMyKey();
            m_isTouch = false;

        }

        private void SetMyKey()
        {
            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                Debug.Log(i + "m_roatateTrans[i].localRotation" + m_roatateTrans[i].localRotation + "==" + m_roatateTrans[i].rotation + "ii=" + m_roatateTrans[i].eulerAngles);
                // Example with m_Power 45 and m_MaxKey 8: 89.7 degrees rounds to 90 and gives step
                // 2, while 359.6 rounds to 360, and 360 / 45 = 8, then 8 % 8 = 0.
                m_MyKey[i] = Mathf.RoundToInt(m_roatateTrans[i].eulerAngles.z) / m_Power % m_MaxKey;  //取整度数，浮点误差不退一格，360度即0
                // The snap takes a tenth of the gear's spin time, and each gear's completion runs
                // CheckUpLock.
                m_roatateTrans[i].DORotate(new Vector3(0, 0, m_MyKey[i] * m_Power), m_rotateTime[i] / 10, RotateMode.Fast).OnComplete(CheckUpLock);
                Debug.Log(i + "imykey" + m_MyKey[i]);
            }
        }

        public void CheckUpLock()
        {
            // Skips the check once the lock is opened, since every snapping gear calls this.
            if (!m_LockOpened)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != m_Key[i])
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_roatateTrans.Length; i++)
            {
                // Restores the values captured in CloseInit and turns each gear to its starting
                // step over 0.2 seconds.
                m_MyKey[i] = m_initKey[i];
                m_roatateTrans[i].DORotate(new Vector3(0, 0, m_Power * m_initKey[i]), 0.2f, RotateMode.Fast);
            }

        }

    }

}
