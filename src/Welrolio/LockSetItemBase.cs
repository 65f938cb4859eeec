/*
 * Item-placement lock whose slots persist in mission data under m_OpreationName + "Set" + slot.
 * Each slot holds -1 when empty, or else the placed item's index in m_ItemNames. CloseInit reloads
 * that state and the bag window, clicking an empty slot consumes the bag's selected item, and
 * clicking a filled one returns it. The lock opens when slot j holds item j for every slot.
 */
using UnityEngine;

namespace Welrolio
{
    public class LockSetItemBase : LockBase
    {
        public string[] m_ItemNames;
        public Sprite[] m_ItemSprites;
        public bool m_CanGet;
        private Window_Bag m_Bag;
        private int[] m_MyKey;

        protected override void CloseInit()
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            m_MyKey = new int[m_Triggers.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
            }
            // With m_CanGet, filled slots show the placed item's sprite; without it, a filled
            // slot's trigger is hidden instead.
            if (m_CanGet)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] == -1)
                    {
                        continue;
                    }
                    m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                    m_Triggers[i].SetNativeSize();
                    m_Triggers[i].Visiable();
                }
            }
            else
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != -1)
                    {
                        m_Triggers[i].Visiable(false);
                    }
                }
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            if (m_MyKey[index] == -1)
            {
                if (m_Bag.m_SelectedItem == null)
                {
                    return;
                }
                string selectedName = m_Bag.m_SelectedItem.m_Info.m_ItemName;
                int i = 0;
                bool found = false;
                // After the loop, i is the matching item's index in m_ItemNames; a bag item not in
                // that list is ignored.
                for (; i < m_ItemNames.Length; i++)
                {
                    if (m_ItemNames[i] == selectedName)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return;
                }
                if (m_CanGet)
                {
                    m_Triggers[index].sprite = m_ItemSprites[i];
                    m_Triggers[index].SetNativeSize();
                    m_Triggers[index].Show();
                }
                else
                {
                    // Without m_CanGet an item fits only the slot with its own index, so slot 0
                    // rejects item 2.
                    if (i != index)
                    {
                        return;
                    }
                    m_Triggers[index].Show(false);
                }
                GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, i.ToString());
                m_Bag.UseItem(true);
                m_MyKey[index] = i;
                // Any slot that is still -1 or holds a different item's index stops here; with
                // m_CanGet, items can go into the wrong slots and be taken back out.
                for (int j = 0; j < m_MyKey.Length; j++)
                {
                    if (m_MyKey[j] != j)
                    {
                        return;
                    }
                }
                LockOpen();
            }
            else
            {
                // Rebuilds the item's info from its stored name and hands it back to the bag
                // before the saved slot is cleared.
                ItemInfo tempItem = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
                m_Bag.GetItem(tempItem, true, true);
                GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, "-1");
                m_MyKey[index] = -1;
                m_Triggers[index].Hide();
            }
        }
    }
}
