/*
 * Dial lock. Each trigger is a dial with m_MaxKey positions, and m_MyKey holds each dial's
 * position. A left or right click steps one position and turns the dial by m_Power degrees with a
 * 0.1 s relative tween. After every step, all positions are compared with m_Key; a full match
 * snaps each dial to its key angle and opens the lock. CloseInit allocates the position arrays, so
 * it must run before any click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlSuperintendentFM : LockBase
    {

        protected RectTransform[] m_Trans;
        public int m_MaxKey;
        public int[] m_Key;
        int[] m_MyKey;//0-1-2-3-4
        protected int m_Power;
        int[] m_initKey;

        protected override void OpenInit()
        {
            m_Trans = new RectTransform[m_Triggers.Length];
            // Integer division: m_MaxKey = 5 gives -72 degrees per step, and 7 gives -51 after
            // truncation; m_MaxKey = 0 would divide by zero.
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
                if (i < m_Key.Length)
                {
                    // Rotate adds to the current rotation, turning each dial by its key position.
                    m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
                }
            }

            base.OpenInit();
        }

        protected override void CloseInit()
        {

            // Fresh arrays start every position at 0.
            m_MyKey = new int[m_Key.Length];
            m_initKey = new int[m_Key.Length];
            m_Trans = new RectTransform[m_Triggers.Length];
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
                if (i < m_MyKey.Length)
                {
                    m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_MyKey[i]));
                }
            }

            base.CloseInit();
        }

        /// <summary>
        /// 逆方向
        /// </summary>
        /// <param name="index"></param>
        public void Btn_TriggerLeftClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            //逆方向
            m_MyKey[index] -= 1;
            // Wraps below zero: with 5 positions, stepping back from 0 gives 4.
            if (m_MyKey[index] < 0)
            {
                m_MyKey[index] = m_MaxKey - 1;
            }
            m_Trans[index].DORotate(new Vector3(0, 0, -m_Power), 0.1f, RotateMode.LocalAxisAdd);

            //中间位置
            Debug.Log(m_MyKey[index]);
            //0-1-2-3-4
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
        public override void Btn_TriggerClick(int index)
        {

            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // Increments, then wraps: with 5 positions, 4 becomes 0.
            m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);


            //中间位置
            Debug.Log(m_MyKey[index]);
            //0-1-2-3-4
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        public override void LockOpen()
        {
            for (int i = 0; i < m_Key.Length; i++)
            {
                // Finishes any running 0.1 s rotation first so it cannot add on top of the snapped
                // angle.
                m_Trans[i].DOComplete();
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_Key[i]);
            }
            base.LockOpen();

        }


        public override void LockReset()
        {
            // Loops over m_Trans but indexes m_MyKey and m_initKey, so there must be no more
            // triggers than key entries.
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_MyKey[i] = m_initKey[i];
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_initKey[i]);
            }
        }
    }
}
