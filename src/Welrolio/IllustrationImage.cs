/*
 * Pairs subtitle keys with the Image component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class IllustrationImage : MonoBehaviour
    {
        public string[] m_subtitleId;
        public Image m_image;
        // Use this for initialization
        void Start()
        {
            // Replaces any image set in the Inspector; null if no Image component exists.
            m_image = GetComponent<Image>();
        }
    }
}
