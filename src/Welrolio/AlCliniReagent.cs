/*
 * Runs a test-tube colour puzzle. The player picks a reagent colour, and each tap on the tube
 * stacks that colour as the next of five layers. After every tap the stacked sequence is compared
 * with m_Key, and a full match opens the lock. If the fifth layer still leaves a mismatch, a smoke
 * fade plays, the layers clear and the next attempt starts again from the bottom. CloseInit must
 * run before the tube is tapped, because it allocates m_MyKey and clears the selection.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlCliniReagent : LockBase
    {
        /// <summary>
        /// Target colour index for each layer, compared position by position with m_MyKey.
        /// </summary>
        public int[] m_Key;

        private int[] m_MyKey;

        /// <summary>
        /// Selected reagent colour. A value of -1 means none is selected, and tube taps then do
        /// nothing.
        /// </summary>
        private int chooseIndex;

        public Image m_dropperColor;

        public Sprite[] m_dropperSprite;

        public Image m_touchTestTube;

        public Image[] m_colorTrigger;


        public Sprite[] m_testTubeSprite;
        public Sprite[] m_testTubeBottomSprite;

        /// <summary>
        /// Layer the next tap fills, with 0 as the bottom. It climbs toward 5 and returns to 0 only
        /// after a failed fifth layer.
        /// </summary>
        private int m_colorIndex = 0;

        public Image m_smokingImage;
        protected override void OpenInit()
        {
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            chooseIndex = -1;
            m_MyKey = new int[m_Key.Length];
            // Every slot starts at -1, so an unfilled layer never equals a colour index in m_Key.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = -1;
            }
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            if (chooseIndex != index)
            {
                chooseIndex = index;
                m_dropperColor.sprite = m_dropperSprite[chooseIndex];
                m_dropperColor.Show();
            }
        }
        public void OnClickConfirm()
        {
            LockOpen();
        }

        /// <summary>
        /// Resets the five-slot block that starts at index*5 back to -1; for index 1 that is slots
        /// 5 to 9.
        /// </summary>
        private void InitKey(int index)
        {
            for (int i = index * 5; i < index * 5 + 5; i++)
            {
                m_MyKey[i] = -1;
            }
        }
        public void OnClickColorTrigger(int index)
        {
            if (chooseIndex == index)
            {
                return;
            }
            chooseIndex = index;
            m_dropperColor.sprite = m_dropperSprite[index];
        }

        public override void LockReset()
        {
            
        }
        public override void LockOpen()
        {
            base.LockOpen();
        }
        public override void Close()
        {
            base.Close();
        }

        public void OnClickTestTube()
        {
            // With no colour chosen the tap is ignored and no layer is used.
            if (chooseIndex >= 0)
            {
                if(m_colorIndex == 0)
                {
                    // The bottom layer uses its own sprite set. Both sets are indexed by colour,
                    // so each needs an entry for every selectable colour.
                    m_colorTrigger[m_colorIndex].sprite = m_testTubeBottomSprite[chooseIndex];
                }
                else
                {
                    m_colorTrigger[m_colorIndex].sprite = m_testTubeSprite[chooseIndex];
                }
                m_colorTrigger[m_colorIndex].Show();
                m_MyKey[m_colorIndex] = chooseIndex;
            }
            else
            {
                return;
            }

            m_colorIndex++;

            // Compares the whole array, including unfilled -1 slots. Example with m_Key
            // {2,0,1,3,4}: after taps choosing 2, 0 and 1, index 3 holds -1 against 3 and
            // m_colorIndex is 3, so the method just waits for more layers.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    if (m_colorIndex >= 5)
                    {
                        // Tube input stays off until the smoke sequence's callback turns it back
                        // on. The next attempt then overwrites m_MyKey from index 0.
                        m_touchTestTube.raycastTarget = false;
                        m_colorIndex = 0;
                        SmokingAnim();
                    }
                    return;
                }
            }
            LockOpen();
        }
        private void SmokingAnim()
        {
            // Fades the smoke in over one second, holds for half a second, then hides the smoke
            // and the layers and shows chat "10172".
            Sequence seq = DOTween.Sequence();
            seq.Append(m_smokingImage.DOFade(1, 1));
            seq.AppendInterval(0.5f);
            seq.AppendCallback(()=> {
                m_smokingImage.Hide();
                HideTestTube();
                m_touchTestTube.raycastTarget = true;
                Window_Chat.ChargeStartChatNoSave("10172");
            });
           
        }
        private void HideTestTube()
        {
            for (int i = 0; i < m_colorTrigger.Length; i++)
            {
                m_colorTrigger[i].Hide();
            }
        }
    }
}
