/*
 * Two bag popups. The towel panel plays chat 10054 when its rack is clicked, and the rack panel
 * only sets its label text.
 */
using UnityEngine.UI;
using UnityEngine;
namespace Welrolio
{
    public class TowelPanle : BagPopBase
    {
        public TowelRackPanle m_panle;
        public int[] m_towelNo;
        public Image m_towelImage;
        public Image m_towel4Image;

        public override void Open()
        {
            base.Open();
        }
        public void OnClickTowelRack()
        {
            Window_Chat.ChargeStartChat("10054", () =>
            {
            }, false);
        }
    }

    public class TowelRackPanle : BagPopBase
    {
        public Text m_text;
        public void SetRackText(string text)
        {
            m_text.text = text;
        }
    }
}
