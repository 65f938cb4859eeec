/*
 * A lock solved by swapping tiles. m_MyKey holds the current sprite index on each tile and m_Key
 * the solved order. Clicking one tile selects and shades it, and clicking a second swaps their
 * sprites and key entries. After every click the lock opens if m_MyKey equals m_Key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class ExchangeLock : LockBase
    {
        public Sprite[] m_Sprites;

        public int[] m_Key;
        public int[] m_MyKey;
        public Image[] m_shadow;
        public int[] m_initKey;


        /// <summary>
        /// -1 means no tile is selected.
        /// </summary>
        private int chooseIndex = -1;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            chooseIndex = -1;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }

            // Copies the starting arrangement so LockReset can restore the tile sprites later.
            m_initKey = new int[m_MyKey.Length];
            m_MyKey.CopyTo(m_initKey, 0);

            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // A first click only selects, but the match check below still runs, so an arrangement
            // already equal to m_Key opens on any click.
            if (chooseIndex == -1)
            {
                chooseIndex = index;
                m_shadow[index].Shadow(0.47058824f);
            }
            else
            {
                m_shadow[chooseIndex].Shadow(0);
                // Clicking the selected tile again just deselects it.
                if (chooseIndex != index)
                {
                    Sprite chosenSprite = m_Triggers[chooseIndex].sprite;
                    m_Triggers[chooseIndex].sprite = m_Triggers[index].sprite;
                    m_Triggers[index].sprite = chosenSprite;

                    int chosenKey = m_MyKey[chooseIndex];
                    m_MyKey[chooseIndex] = m_MyKey[index];
                    m_MyKey[index] = chosenKey;
                }

                chooseIndex = -1;
            }
            // For example, with m_Key {0,1,2} and m_MyKey {1,0,2}, clicking tile 0 and then tile 1
            // makes m_MyKey {0,1,2} and opens the lock.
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
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            base.LockOpen();
        }

        public override void LockReset()
        {       //选中一个要修正
            // A tile left selected would otherwise stay shaded after the reset.
            if (chooseIndex >= 0)
            {
                m_shadow[chooseIndex].Shadow(0);
            }

            chooseIndex = -1;
            m_initKey.CopyTo(m_MyKey, 0);
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
            }
            base.LockReset();
        }

    }
}
