/*
 * Fills a tip entry with a sprite and a name id and activates it. The overload that takes a number
 * also shows that number together with its gold background, while the other overload hides both.
 * RefershName applies the stored id to the name text again. UnLockTip hides the number and its
 * background and leaves the rest as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class TipItem:MonoBehaviour
    {
        public Image m_Image;
        public Image m_GoldBg;
        public Text m_ConsumeText;
        public Text m_NameText;
        public Button m_Button;
        private string m_NameID;
        public void InitTip(Sprite Sprite, string NameID)
        {
            m_NameID = NameID;
            m_Image.sprite = Sprite;
            m_ConsumeText.text = string.Empty;
            m_NameText.SetText(NameID);
            m_ConsumeText.enabled = m_GoldBg.enabled = false;
            gameObject.SetActive(true);
        }
        public void InitTip(Sprite Sprite, string NameID, int Num)
        {
            m_NameID = NameID;
            m_Image.sprite = Sprite;
            m_ConsumeText.text = Num.ToString();
            m_NameText.SetText(NameID);
            m_ConsumeText.enabled = m_GoldBg.enabled = true;
            gameObject.SetActive(true);
        }
        public void RefershName()
        {
            m_NameText.SetText(m_NameID);
        }
        public void UnLockTip()
        {
            m_ConsumeText.enabled = m_GoldBg.enabled = false;
        }
    }
}
