/*
 * Runs a one-row colour-fill puzzle. The player picks a pen with SetColorPen, then clicks a cell.
 * That cell and the unbroken run of same-coloured neighbours on each side take the pen's colour,
 * like a flood fill along a line. m_MyKey holds each cell's colour index and m_Triggers shows it.
 * After every fill the row is compared with three target patterns; the first match is saved as the
 * key index, and LockOpen redraws that pattern and adds the matching item to the bag. OpenInit
 * reads the saved index back to redraw the same pattern.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welrolio
{
    public class AlWorkshopScrapsOfPaper : LockBase
    {
        /// <summary>
        /// Three target patterns of colour indices. Each must be at least as long as m_MyKey,
        /// because isCheckKey indexes them by m_MyKey's positions.
        /// </summary>
        public int[] m_Key1;
        public int[] m_Key2;
        public int[] m_Key3;

        /// <summary>
        /// Current colour index of each cell, indexed like m_Triggers. Values index the two sprite
        /// arrays, so they must stay within those arrays' lengths.
        /// </summary>
        public int[] m_MyKey;

        /// <summary>
        /// Pen buttons; the selected one is scaled to 1.2 to mark it.
        /// </summary>
        public Image[] m_penColor;
        public Sprite[] m_firstColorSprite;

        public Sprite[] m_colorSprite;

        /// <summary>
        /// Index of the selected pen, which is also the colour index painted. -1 means no pen is
        /// selected, and cell clicks then only play the sound.
        /// </summary>
        private int m_chooseIndex = -1;
        /// <summary>
        /// Which of the three patterns was solved (0, 1 or 2), persisted under m_OpreationName +
        /// "keyIndex".
        /// </summary>
        private int m_keyIndex = 0;

        public override void Btn_Open()
        {
            base.Btn_Open();
        }

        protected override void OpenInit()
        {
            // Defaults to 0, so with nothing saved the first pattern is shown.
            m_keyIndex = GameDataManager.GetMissionData(m_OpreationName + "keyIndex", 0);

            initKey();

            base.OpenInit();
        }

        private void initKey()
        {
            // Any value other than 1 or 2 falls back to m_Key1.
            int[] tmpKey = m_Key1;
            if (m_keyIndex == 1)
            {
                tmpKey = m_Key2;
            }
            else if (m_keyIndex == 2)
            {
                tmpKey = m_Key3;
            }

            for (int i = 0; i < tmpKey.Length; i++)
            {
                // The first and last cells draw from m_firstColorSprite and the rest from
                // m_colorSprite; in either set, the key value picks the sprite.
                if (i == m_Triggers.Length - 1 || i == 0)
                {
                    m_Triggers[i].sprite = m_firstColorSprite[tmpKey[i]];
                }
                else
                {
                    m_Triggers[i].sprite = m_colorSprite[tmpKey[i]];
                }

            }
        }

        protected override void CloseInit()
        {
            // Draws the player's current colours rather than a target pattern.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (i == m_Triggers.Length - 1 || i == 0)
                {
                    m_Triggers[i].sprite = m_firstColorSprite[m_MyKey[i]];
                }
                else
                {
                    m_Triggers[i].sprite = m_colorSprite[m_MyKey[i]];
                }

            }
            base.CloseInit();
        }


        public override void Btn_TriggerClick(int index)
        {
            // Once opened, clicks return here, so the solved row cannot be repainted.
            if (m_LockOpened)
            {
                return;
            }
            SoundManager.Instance.PlayEffect(m_touchSoundName);

            // The cell's current colour is passed so DrawColor knows which neighbours belong to
            // the same run.
            if (m_chooseIndex != -1)
            {
                DrawColor(index, m_MyKey[index], m_chooseIndex);
            }
        }

        public override void LockOpen()
        {
            // Replaces the player's row with the matched target pattern before the base opening
            // runs.
            initKey();
            base.LockOpen();
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // The item handed out depends on which pattern matched; any other index gives no item.
            if (m_keyIndex == 0)
            {
                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Workshop_FingerprintPaperGreen"), true, true);
            }
            else if (m_keyIndex == 1)
            {

                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Workshop_FingerprintPaperYellow"), true, true);
            }
            else if (m_keyIndex == 2)
            {
                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Workshop_FingerprintPaperRed"), true, true);
            }
        }

        /// <summary>
        /// Left empty, so a reset keeps m_MyKey and the cell sprites as they are.
        /// </summary>
        public override void LockReset()
        {

        }

        /// <summary>
        /// Clicking the selected pen again deselects it, and clicking another pen moves the
        /// selection. Example: with pen 1 chosen, SetColorPen(1) resets its scale and sets
        /// m_chooseIndex to -1, while SetColorPen(2) resets pen 1 and enlarges pen 2.
        /// </summary>
        public void SetColorPen(int index)
        {
            if (m_chooseIndex != -1)
            {
                // Shrinks the old selection first, so at most one pen is enlarged.
                m_penColor[m_chooseIndex].rectTransform.localScale = Vector3.one;
            }
            if (m_chooseIndex != index)
            {
                m_chooseIndex = index;
                m_penColor[m_chooseIndex].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else
            {
                m_chooseIndex = -1;
            }

        }

        /// <summary>
        /// Walks left from the clicked cell, then right, recolouring neighbours while they hold
        /// currColor and stopping at the first different colour; then it recolours the clicked
        /// cell. Example: row [0,1,1,2], pen 3, click at index 2 (currColor 1): index 1 is
        /// recoloured, index 0 stops the left walk, index 3 stops the right walk, giving [0,3,3,2].
        /// Sprites use m_chooseIndex, which equals changeColor as Btn_TriggerClick calls it.
        /// </summary>
        private void DrawColor(int index, int currColor, int changeColor)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (m_MyKey[i] == currColor)
                {

                    m_MyKey[i] = changeColor;
                    // Only index 0 can be an end cell on the leftward walk.
                    if (i == 0)
                    {
                        m_Triggers[i].sprite = m_firstColorSprite[m_chooseIndex];
                    }
                    else
                    {
                        m_Triggers[i].sprite = m_colorSprite[m_chooseIndex];
                    }

                }
                else
                {
                    break;
                }
            }

            for (int i = index + 1; i < m_Triggers.Length; i++)
            {
                if (m_MyKey[i] == currColor)
                {
                    m_MyKey[i] = changeColor;
                    // Only the last cell can be an end cell on the rightward walk.
                    if (i == m_Triggers.Length - 1)
                    {
                        m_Triggers[i].sprite = m_firstColorSprite[m_chooseIndex];
                    }
                    else
                    {
                        m_Triggers[i].sprite = m_colorSprite[m_chooseIndex];
                    }
                }
                else
                {
                    break;
                }
            }

            m_MyKey[index] = changeColor;
            if (index == m_Triggers.Length - 1 || index == 0)
            {
                m_Triggers[index].sprite = m_firstColorSprite[m_chooseIndex];
            }
            else
            {
                m_Triggers[index].sprite = m_colorSprite[m_chooseIndex];
            }

            // When several patterns match, the earliest of Key1, Key2 and Key3 decides the saved
            // index.
            if (isCheckKey(m_Key1) || isCheckKey(m_Key2) || isCheckKey(m_Key3))
            {
                if (isCheckKey(m_Key1))
                {
                    m_keyIndex = 0;
                    GameDataManager.SaveMissionData(m_OpreationName + "keyIndex", "0");
                }
                else if (isCheckKey(m_Key2))
                {
                    m_keyIndex = 1;
                    GameDataManager.SaveMissionData(m_OpreationName + "keyIndex", "1");
                }
                else if (isCheckKey(m_Key3))
                {
                    m_keyIndex = 2;
                    GameDataManager.SaveMissionData(m_OpreationName + "keyIndex", "2");

                }
                LockOpen();
            }

        }

        /// <summary>
        /// Compares position by position over m_MyKey's length and returns false at the first
        /// mismatch.
        /// </summary>
        private bool isCheckKey(int[] key)
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != key[i])
                {
                    return false;
                }

            }
            return true;
        }

    }
}
