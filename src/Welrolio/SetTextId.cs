/*
 * When enabled, passes textId to m_text.SetText, skipping this when the Text is missing or the id
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class SetTextId : MonoBehaviour
    {
        public string textId;
        public Text m_text;
        private void OnEnable()
        {
            if (m_text !=null && !string.IsNullOrEmpty(textId))
            {
                m_text.SetText(textId);
            }
        }
    }
}
