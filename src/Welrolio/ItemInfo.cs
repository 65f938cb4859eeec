/*
 * Data for one item: name and type are set by the constructor, and both sprites stay null until
 * assigned.
 */
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 道具信息
    /// </summary>
    public class ItemInfo
    {
        public string m_ItemName;
        public ItemType m_ItemType;
        public Sprite m_Sprite;
        public Sprite m_BigSprite;

        public ItemInfo(string ItemName, ItemType ItemType)
        {
            m_ItemName = ItemName;
            m_ItemType = ItemType;
        }
    }
}
