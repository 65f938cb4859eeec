/*
 * Drives a microscope lock made of two rotating dials, each with m_MaxKey evenly spaced positions.
 * Four buttons step dial 0 or dial 1 forward or backward with a short additive rotation tween. The
 * lock opens as soon as both dials show the same position, and those positions are then saved
 * under keys built from m_OpreationName. Open and close initialisation load the saved positions
 * and turn each dial to match. LockOpen snaps unequal dials to position 4, blinks the fuzzy image
 * and then calls the base open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Welrolio
{
    public class AlClinicMicroscopeLock : LockBase
    {
        public Image m_fuzzyGraphImage;

        /// <summary>
        /// The dials. m_initKey and the saved positions are read once per entry here, so both must
        /// cover this array's length.
        /// </summary>
        public RectTransform[] m_Trans;
        public int m_MaxKey;
        protected int[] m_MyKey;
        /// <summary>
        /// Degrees per step, computed with integer division. Example: an m_MaxKey of 8 gives -45.
        /// </summary>
        protected int m_Power;
        public int[] m_initKey;
        protected override void OpenInit()
        {
            m_MyKey = new int[m_Trans.Length];

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                // Defaults to 0 when nothing is saved, whereas CloseInit falls back to m_initKey.
                m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "MyKey" + i, 0);
            }
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Trans.Length; i++)
            {
                // Rotate adds to the current rotation rather than setting it.
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_MyKey[i]));
            }
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            m_MyKey = new int[m_Trans.Length];

            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "MyKey" + i, m_initKey[i]);
            }
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_MyKey[i]));
            }
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            if (m_LockOpened)
            {
                return;
            }
            if (GameDataManager.GetOpreationData(m_OpreationName))
            {
                return;
            }
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            if (index == 0)
            {
                // A forward step wraps to 0: with m_MaxKey 8, position 7 becomes 0.
                m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
                m_Trans[0].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            }
            else if (index == 1)
            {
                // A backward step wraps from 0 to m_MaxKey - 1.
                m_MyKey[0]--;
                if (m_MyKey[0] < 0)
                {
                    m_MyKey[0] = m_MaxKey - 1;
                }
                m_Trans[0].DORotate(new Vector3(0, 0, -m_Power), 0.1f, RotateMode.LocalAxisAdd);
            }
            else if (index == 2)
            {
                m_MyKey[1] = (++m_MyKey[1]) % m_MaxKey;
                m_Trans[1].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            }
            else if (index == 3)
            {
                m_MyKey[1]--;
                if (m_MyKey[1] < 0)
                {
                    m_MyKey[1] = m_MaxKey - 1;
                }
                m_Trans[1].DORotate(new Vector3(0, 0, -m_Power), 0.1f, RotateMode.LocalAxisAdd);
            }

            // Any shared position opens the lock; the actual values are not checked.
            if (m_MyKey[0] != m_MyKey[1])
            {
                
                return;
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                GameDataManager.SaveMissionData(m_OpreationName + "MyKey" + i, m_MyKey[i].ToString());
            }
            LockOpen();
        }

        public override void LockOpen()
        {
            m_LockOpened = true;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            // Unequal dials reach this point only when LockOpen is called without a matching
            // click. The dials are then forced to position 4. Running tweens are finished first so
            // they cannot overwrite the absolute rotation set afterwards.
            if (m_MyKey[0] != m_MyKey[1])
            {
                m_MyKey[0] = m_MyKey[1] = 4;
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    m_Trans[i].DOComplete();
                    GameDataManager.SaveMissionData(m_OpreationName + "MyKey" + i, m_MyKey[i].ToString());
                    m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_MyKey[i]);
                }
            }

            // The fuzzy image hides over 0.5 s and reappears over 0.3 s, and base.LockOpen runs
            // only after that.
            Sequence seq = DOTween.Sequence();
            seq.Append(m_fuzzyGraphImage.Hide(0.5f));
            seq.Append(m_fuzzyGraphImage.Show(0.3f));
            seq.AppendCallback(()=> {

                base.LockOpen();
            });

            UIRoot.Instance.HideReset();
        }

        public override void LockReset()
        {
            // Sets absolute rotations, so no earlier rotation accumulates. Saved positions are
            // left unchanged.
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_MyKey[i] = m_initKey[i];
                m_Trans[i].localRotation = Quaternion.Euler(0, 0, m_Power * m_initKey[i]);
            }
        }

    }
}
