/*
 * Rotating-dial lock where each trigger turns its matching RectTransform by one fixed step. A
 * counter per dial tracks its position modulo m_MaxKey, and the lock opens once every counter
 * equals m_Key. CloseInit sets counters and rotations from m_initKey, clicks tween the dials, and
 * LockOpen snaps them to the solution.
 */
using DG.Tweening;
using UnityEngine;

namespace Welrolio
{
    public class LockRotateTriggerBase : LockBase
    {
        public RectTransform[] m_Trans;
        public int m_MaxKey;
        public int[] m_Key;
        public int[] m_initKey;
        protected int[] m_MyKey;
        protected int m_Power;

        protected override void OpenInit()
        {
            // Integer division: m_MaxKey 8 gives -45 degrees per step and 7 gives -51; m_MaxKey
            // must not be zero.
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                if (i < m_Key.Length)
                {
                    m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
                }
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            // m_initKey must be no longer than m_Key, or CopyTo throws; it must also cover every
            // entry of m_Trans for the loop below.
            m_initKey.CopyTo(m_MyKey, 0);
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_initKey[i]);
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            Debug.Log(m_MyKey[index]);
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
                // Finishes any running additive tween first, so it cannot keep adding rotation
                // after the dial is snapped to its exact solved angle.
                m_Trans[i].DOComplete(false);
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_Key[i]);
            }
            base.LockOpen();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_MyKey[i] = m_initKey[i];
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_initKey[i]);
            }
        }
    }
}
