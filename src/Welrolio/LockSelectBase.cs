/*
 * Pick-a-set lock: clicks toggle trigger indices in and out of a selection. The lock opens when
 * the selection holds exactly the indices in m_Key, in any order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welrolio
{
    public class LockSelectBase : LockBase
    {
        private List<int> m_MyKey = new List<int>();
        public List<int> m_Key;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].color = Color.grey;
            }
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            if (m_MyKey.Contains(index))
            {
                m_MyKey.Remove(index);
                m_Triggers[index].color = Color.white;
            }
            else
            {
                m_MyKey.Add(index);
                m_Triggers[index].color = Color.grey;
            }
            // The toggle keeps duplicates out of the selection, so equal counts plus containment
            // mean the same set when m_Key has none; for m_Key {1,3}, clicking 3 then 1 opens.
            if (m_MyKey.Count == m_Key.Count)
            {
                for (int i = 0; i < m_MyKey.Count; i++)
                {
                    if (!m_Key.Contains(m_MyKey[i]))
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }
    }
}
