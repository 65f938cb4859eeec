/*
 * Bookshelf lock where books are picked in a chain. Each book has a two-digit sign in m_BookSign,
 * and a pick is accepted only if its sign shares a digit with the previously accepted book's sign.
 * An accepted book switches to its alternate sprite and stops taking clicks. A pick that shares no
 * digit resets every book and the recorded order, and the lock opens once every sign's book has
 * been accepted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 书架
    /// </summary>
    public class AlSuperintendentBookrack : LockBase
    {
        public string m_Key;
        string m_MyKey;
        public Sprite[] m_bookSprite;
        public Sprite[] m_bookInsteadSprite;
        //明暗  美色，美美，，，良好，快乐，自由，天赋
        string[] m_BookSign = new string[] { "01", "23", "45", "67", "82", "68", "30", "75" };
        /// <summary>
        /// -1 means no book is accepted yet, so the first pick is always accepted.
        /// </summary>
        int m_LastSelect = -1;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Books start unclickable and are moved to y = -185 with a zero-length tween
                // before the base open runs.
                m_Triggers[i].raycastTarget = false;
                m_Triggers[i].rectTransform.DOAnchorPosY(-185, 0);
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            if (m_LastSelect != -1)
            {
                string lastSign = m_BookSign[m_LastSelect];

                // For example, after index 0 ("01"), index 4 ("45") shares neither 0 nor 1, so
                // everything resets; index 6 ("30") shares 0 and is accepted.
                if (!m_BookSign[index].Contains(lastSign[0].ToString()) && !m_BookSign[index].Contains(lastSign[1].ToString()))
                {
                    for (int i = 0; i < m_Triggers.Length; i++)
                    {
                        m_Triggers[i].raycastTarget = true;
                        m_Triggers[i].sprite = m_bookSprite[i];
                    }
                    m_MyKey = string.Empty;
                    m_LastSelect = -1;
                    return;
                }

            }

            //开启一个可以滚动的书本
            m_LastSelect = index;
            // Appends the index; with eight signs each index is one digit, so the length counts
            // accepted books.
            m_MyKey += index;
            // An accepted book cannot be clicked again, so reaching the full length means every
            // book was used once.
            m_Triggers[index].raycastTarget = false;
            m_Triggers[index].sprite = m_bookInsteadSprite[index];
            //正确
            if (m_MyKey.Length == m_BookSign.Length)
            {
                LockOpen();
            }
        }
        public override void LockOpen()
        {
            //全部滚动成长的书本
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // On open, every book shows its alternate sprite and none can be clicked.
                m_Triggers[i].raycastTarget = false;
                m_Triggers[i].sprite = m_bookInsteadSprite[i];
            }
            base.LockOpen();

        }
        public override void LockReset()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = true;
                m_Triggers[i].sprite = m_bookSprite[i];
            }
            // Clears the chain the same way a mismatched pick does.
            m_MyKey = string.Empty;
            m_LastSelect = -1;
        }
    }
}
