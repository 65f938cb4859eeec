/*
 * Runs a three-stage line-drawing puzzle: clicking two dots draws a segment between them, and each
 * stage needs exactly its target segments before the next one begins. A segment is named by
 * joining the two dots' m_dotKey strings. isKeyEquals treats two names as equal when they have the
 * same length and every character of one appears in the other, so the order the dots are clicked
 * in does not matter. A correct segment is recorded in the stage's m_MyKey array and drawn with
 * the success sprite. A wrong one fails the stage, and a chat callback then clears all lines and
 * the stage's record. Finishing a stage saves the stage index and shows its icon; finishing the
 * third opens the lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class AlWorkshopSewingMachineLock : LockBase
    {

        /// <summary>
        /// Marker moved to each clicked dot and raised to the top of its siblings after each
        /// segment is drawn.
        /// </summary>
        public Image m_hendImage;

        /// <summary>
        /// Target segment names for the three stages; GetKeyForIndex picks one by m_keyIndex.
        /// </summary>
        public string[] m_Key1;
        public string[] m_Key2;
        public string[] m_Key3;

        /// <summary>
        /// Segments already drawn correctly in each stage, each stored at the slot of the target it
        /// matched; CloseInit recreates them empty.
        /// </summary>
        protected string[] m_MyKey1;
        protected string[] m_MyKey2;
        protected string[] m_MyKey3;

        public bool isInit = false;

        public GameObject m_dotObject;
        public Image m_drawLineImage;
        /// <summary>
        /// Name fragment for each dot, indexed like m_Triggers; two fragments are joined to name a
        /// segment.
        /// </summary>
        public string[] m_dotKey;

        /// <summary>
        /// First dot of a pending segment, or -1 when the next click starts a new pair.
        /// </summary>
        private int m_chooseIndex = -1;
        /// <summary>
        /// Number of correct segments drawn in the current stage.
        /// </summary>
        private int m_drawIndex = 0;

        public Sprite[] m_lineSprite;

        /// <summary>
        /// Thickness of drawn segments, used as the line image's height.
        /// </summary>
        private float lineWidth = 4;

        /// <summary>
        /// Segment images drawn since the last clear; ClearLine destroys them.
        /// </summary>
        private List<Image> m_lineList = new List<Image>();

        /// <summary>
        /// Current stage, 0 to 2, or 3 once all stages are done; persisted under m_OpreationName +
        /// "m_keyIndex".
        /// </summary>
        private int m_keyIndex = 0;

        public Image[] m_iconImage;

        /// <summary>
        /// Set by a wrong segment. While it is true, reaching the target count does not finish the
        /// stage.
        /// </summary>
        private bool m_isErrorLine = false;

        public override void Btn_Open()
        {
            base.Btn_Open();
        }

        public override void Open()
        {
            base.Open();
            // Shows again the icons of stages finished earlier; with a saved index of 2, icons 0
            // and 1 appear.
            m_keyIndex = GameDataManager.GetMissionData(m_OpreationName + "m_keyIndex", 0);
            for (int i = 0; i < m_iconImage.Length; i++)
            {
                if (i < m_keyIndex)
                {
                    m_iconImage[i].Visiable();
                }
            }
        }

        protected override void OpenInit()
        {
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // Fresh arrays hold nulls, which isKeyEquals never matches and getMyKeyLength does not
            // count.
            m_MyKey1 = new string[m_Key1.Length];
            m_MyKey2 = new string[m_Key2.Length];
            m_MyKey3 = new string[m_Key3.Length];
            m_isErrorLine = false;
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);

            // The marker animates to the clicked dot over 0.2 seconds on every click, including
            // the first click of a pair.
            RectTransform rect = m_Triggers[index].GetComponent<RectTransform>();
            m_hendImage.Show();
            m_hendImage.rectTransform.DOAnchorPos(rect.anchoredPosition, 0.2f);

            if (m_chooseIndex == -1)
            {
                m_chooseIndex = index;
            }
            else
            {
                DrawLine(index);
                m_hendImage.rectTransform.SetAsLastSibling();
            }
        }

        private void DrawLine(int index)
        {

            string key = m_dotKey[m_chooseIndex] + m_dotKey[index];
            // A segment already recorded for this stage is ignored: it is not drawn or counted
            // again, and the pending pair is reset.
            if (isMyKeyCheck(key, m_keyIndex))
            {
                m_chooseIndex = -1;
                return;
            }

            // The line image is anchored at the start dot, widened to the distance between the
            // dots and rotated by the angle of the vector to the end dot. For example, start (0,0)
            // and end (30,40) give width 50 and an angle of about 53.13 degrees.
            Image tmpImage = GameObject.Instantiate(m_drawLineImage).GetComponent<Image>();
            tmpImage.transform.SetParent(m_dotObject.transform);
            RectTransform startTrans = m_Triggers[m_chooseIndex].GetComponent<RectTransform>();
            RectTransform endTrans = m_Triggers[index].GetComponent<RectTransform>();
            tmpImage.rectTransform.anchoredPosition = startTrans.anchoredPosition;
            tmpImage.transform.localScale = new Vector2(1, 1);
            Vector3 vec = endTrans.anchoredPosition - startTrans.anchoredPosition;
            tmpImage.rectTransform.sizeDelta = new Vector2(Vector2.Distance(endTrans.anchoredPosition, startTrans.anchoredPosition), lineWidth);
            float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;

            tmpImage.rectTransform.localRotation = Quaternion.Euler(0, 0, angle);

            tmpImage.Show();
            m_lineList.Add(tmpImage);

            if (isKeyCheck(key, m_keyIndex))
            {

                // Storing the segment at its matched slot lets isMyKeyCheck catch a later repeat.
                string[] tmpMyKey = GetMyKeyForIndex(m_keyIndex);
                int keyIndex = findKeyIndex(key, m_keyIndex);
                tmpMyKey[keyIndex] = key;
                m_drawIndex++;

                tmpImage.sprite = m_lineSprite[2];

                string[] tmpKey = GetKeyForIndex(m_keyIndex);
                int i = getMyKeyLength(tmpMyKey);

                // A stage finishes when the correct-segment count equals its target count and no
                // wrong segment was drawn since the last reset.
                if (m_drawIndex == tmpKey.Length && !m_isErrorLine)
                {
                    m_iconImage[m_keyIndex].Show();

                    m_keyIndex++;
                    // Saved at once, so reopening resumes at the next stage.
                    GameDataManager.SaveMissionData(m_OpreationName + "m_keyIndex", m_keyIndex.ToString());

                    m_drawIndex = 0;
                    // Index 3 means all three stages are done.
                    if (m_keyIndex == 3)
                    {
                        LockOpen();
                    }
                    else
                    {
                        // Clears only the finished pattern's lines; lines drawn within the second stay.
                        List<Image> lines = new List<Image>(m_lineList);
                        m_lineList.Clear();
                        CoroutineManager.Instance.DelayStart(1f, () => lines.ForEach(l => Destroy(l.gameObject)));
                    }
                }
            }
            else
            {
                // Counting restarts at zero, and the flag blocks completion until the chat
                // callback clears it.
                m_isErrorLine = true;
                m_drawIndex = 0;
                tmpImage.sprite = m_lineSprite[0];

                // Callback handed to Window_Chat.ChargeStartChat. It removes every drawn line and
                // fills the stage's record with empty strings, so the stage starts over.
                Action action = () =>
                {
                    m_isErrorLine = false;
                    m_drawIndex = 0;
                    ClearLine();
                    string[] tmpMyKey = GetMyKeyForIndex(m_keyIndex);
                    for (int j = 0; j < tmpMyKey.Length; j++)
                    {
                        tmpMyKey[j] = string.Empty;
                    }
                };

                Window_Chat.ChargeStartChat("10184", action, false);
            }

            // Both outcomes clear the pending first dot, so the next click starts a new pair.
            m_chooseIndex = -1;
        }

        /// <summary>
        /// True when the segment matches any target of the given stage.
        /// </summary>
        private bool isKeyCheck(string key, int index)
        {
            string[] tmpKey = GetKeyForIndex(index);

            for (int i = 0; i < tmpKey.Length; i++)
            {
                if (isKeyEquals(key, tmpKey[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the slot of the first matching target, or 0 when none matches; DrawLine calls it
        /// only after isKeyCheck succeeded.
        /// </summary>
        private int findKeyIndex(string key, int index)
        {
            int tmpIndex = 0;

            string[] tmpKey = GetKeyForIndex(index);

            for (int i = 0; i < tmpKey.Length; i++)
            {
                if (isKeyEquals(key, tmpKey[i]))
                {
                    tmpIndex = i;
                    return tmpIndex;
                }
            }
            return tmpIndex;
        }

        private bool isMyKeyCheck(string key, int index)
        {
            string[] tmpKey = GetMyKeyForIndex(index);

            for (int i = 0; i < tmpKey.Length; i++)
            {
                if (isKeyEquals(key, tmpKey[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two names are equal when their lengths match and each character of key1 occurs somewhere
        /// in key2. Example: "AB" equals "BA", and "AA" also equals "AB", because its only
        /// character occurs in key2. A null on either side is unequal.
        /// </summary>
        private bool isKeyEquals(string key1, string key2)
        {
            if (key1 == null || key2 == null)
            {
                return false;
            }
            if (key1.Length == key2.Length)
            {
                for (int i = 0; i < key1.Length; i++)
                {

                    if (!key2.Contains(key1[i].ToString()))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override void LockOpen()
        {
            base.LockOpen();
        }

        /// <summary>
        /// Clears lines and progress for the current stage only; earlier stages and the saved index
        /// stay.
        /// </summary>
        public override void LockReset()
        {
            ClearLine();
            m_drawIndex = 0;
            m_isErrorLine = false;
            string[] tmpMyKey = GetMyKeyForIndex(m_keyIndex);
            for (int i = 0; i < tmpMyKey.Length; i++)
            {
                tmpMyKey[i] = null;
            }
        }

        /// <summary>
        /// Counts entries that are neither null nor empty.
        /// </summary>
        private int getMyKeyLength(string[] tmpKey)
        {
            int count = 0;
            for (int i = 0; i < tmpKey.Length; i++)
            {
                if (tmpKey[i] != null && tmpKey[i].Length > 0)
                {
                    count++;
                }
            }
            return count;
        }

        private void ClearLine()
        {
            for (int i = 0; i < m_lineList.Count; i++)
            {
                Destroy(m_lineList[i].gameObject);
            }
            m_lineList.Clear();
        }

        /// <summary>
        /// Indices outside 0 to 2 give null.
        /// </summary>
        private string[] GetKeyForIndex(int index)
        {
            string[] tmpKey = null;

            if (index == 0)
            {
                tmpKey = m_Key1;
            }
            else if (index == 1)
            {
                tmpKey = m_Key2;
            }
            else if (index == 2)
            {
                tmpKey = m_Key3;
            }
            return tmpKey;
        }

        private string[] GetMyKeyForIndex(int index)
        {
            string[] tmpKey = null;

            if (index == 0)
            {
                tmpKey = m_MyKey1;
            }
            else if (index == 1)
            {
                tmpKey = m_MyKey2;
            }
            else if (index == 2)
            {
                tmpKey = m_MyKey3;
            }
            return tmpKey;
        }

    }
}
