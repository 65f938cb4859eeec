/*
 * Drives one bag slot. Window_Bag calls Init once, then Refresh fills the slot from an ItemInfo or
 * Clear empties it. A click on the trigger image asks the bag to select this slot. The bag then
 * switches the slot's look through Select and UnSelect, which swap the background sprite, the
 * outline and the icon scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 背包物品
    /// </summary>
    public class BagItem : MonoBehaviour
    {
        public Image m_Trigger;
        public Image m_Icon;
        Outline m_OutLine;

        public RectTransform m_IconTrans { get; private set; }
        public ItemInfo m_Info { get; private set; }
        public Window_Bag m_Bag { get; private set; }
        public Sprite[] m_bgSprite;

        /// <summary>
        /// Must run before Select or UnSelect, because they use the outline and icon transform
        /// cached here.
        /// </summary>
        public void Init(Window_Bag bag)
        {
            m_Bag = bag;
            m_IconTrans = m_Icon.rectTransform;
            m_OutLine = m_Icon.GetComponent<Outline>();
        }

        public void Refresh(ItemInfo info)
        {
            m_Info = info;

            m_Icon.sprite = info.m_Sprite;
            m_Trigger.raycastTarget = true;

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
        }

        public void Clear()
        {
            m_Info = null;

            m_Icon.enabled = false;
            m_Trigger.raycastTarget = false;

        }

        /// <summary>
        /// m_bgSprite needs at least two entries: index 0 is the unselected background and index 1
        /// the selected one.
        /// </summary>
        public void UnSelect()
        {
            m_Trigger.sprite = m_bgSprite[0];
            m_OutLine.enabled = false;
            m_IconTrans.localScale = Vector3.one;
        }

        public void Select()
        {
            m_Trigger.sprite = m_bgSprite[1];
            m_OutLine.enabled = true;
            m_IconTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            UIRoot.Instance.ShowTop(m_Info.m_ItemName);
        }

        public void Btn_ItemClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // An emptied slot still plays the click sound but never reaches the bag, so it cannot
            // become selected.
            if (m_Info == null)
            {
                return;
            }
            m_Bag.SelectItem(this);
        }
    }

}
