/*
 * Keeps the player's inventory as a scrolling column of slot objects, and handles picking up,
 * selecting, combining and splitting items. Slots are created from a prefab and reused: an empty
 * slot stays in m_ItemList, and Sort pushes empty slots to the end of the layout. GetItem and
 * RemoveItem keep m_ItemCount in step with filled slots and scroll the content once more than six
 * are filled. SelectItem drives a small state made of m_SelectedItem, m_LastItemSelect and the
 * enlarged view, whose "open" flag is m_CSIcon.enabled. Btn_BigIconClick reads that state to apply
 * a CSInfo recipe, then adds the result items. Picks and uses are written through GameDataManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace Welrolio
{
    public class Window_Bag : WindowBase
    {
        /// <summary>
        /// Combination recipes: each pairs two item names, read in either order, and lists the
        /// items it produces.
        /// </summary>
        public CSInfo[] m_CombiInfos;
        /// <summary>
        /// Split recipes: matched only by m_Part1Name against the selected item.
        /// </summary>
        public CSInfo[] m_SplitInfos;
        public Image m_CSBg;
        public Image m_CSIcon;
        public ScrollRect m_ScroolRect;
        public RectTransform m_VerticalTrans;
        public GameObject m_BagItemPrefab;

        /// <summary>
        /// Item currently highlighted; null when nothing is selected.
        /// </summary>
        public BagItem m_SelectedItem { get; private set; }
        /// <summary>
        /// Item whose enlarged image is showing and which waits to be combined with the next
        /// selected item; OpenBig clears it, so callers set it again after calling it.
        /// </summary>
        private BagItem m_LastItemSelect;
        /// <summary>
        /// Pool of fly-to-slot images, returned when their tween ends so they are reused rather
        /// than created for each pickup.
        /// </summary>
        private Stack<Image> m_FloatingImageStack = new Stack<Image>();
        /// <summary>
        /// Every slot ever created, including empty ones and ones hidden by RemoveItem.
        /// </summary>
        private List<BagItem> m_ItemList = new List<BagItem>();

        private const int ItemCount = 6;
        /// <summary>
        /// Number of filled slots, not of slot objects; it sets how far the content is scrolled.
        /// </summary>
        private int m_ItemCount = 0;//内建法则,当物品数超过6的时候,滑动才会活跃
        /// <summary>
        /// Height of one row: the prefab height plus the VerticalLayoutGroup spacing, so one row of
        /// offset equals one slot.
        /// </summary>
        private int m_ItemSpacing;

        public override void Init(WindowName Name)
        {
            base.Init(Name);
            //获取物品之间的间隔
            m_ItemSpacing = (int)(((RectTransform)m_BagItemPrefab.transform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);
            //放置初始道具
            for (int i = 0; i < ItemCount; i++)
            {
                // Six empty slots always exist, so the column looks full even with few items.
                AddItem();
            }
            // Refills from saved data after the empty slots exist, so the saved items take those
            // slots before any new one is made.
            ResetBagInfo();
        }

        /// <summary>
        /// Rebuilds the slots from GameDataManager.m_BagData without animation or saving, because
        /// the data already records these items.
        /// </summary>
        public void ResetBagInfo()
        {
            Clear();
            for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
            {
                ItemInfo itemInfo = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
                GetItem(itemInfo, false, false);
            }
        }

        /// <summary>
        /// Toggles selection and chooses what to display by item type. Clicking the selected item
        /// again deselects it and closes whatever it opened. Clicking a Combi item whose recipe
        /// partner is already enlarged keeps the partner's image and m_LastItemSelect, so
        /// Btn_BigIconClick can combine the two. Every path except the deselect one ends with Item
        /// selected.
        /// </summary>
        public void SelectItem(BagItem Item)
        {
            ItemInfo info = Item.m_Info;
            if (m_SelectedItem == null)//无选中的道具
            {
                //组合／拆解道具需要展开显示,保存selectItem
                if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
                {
                    // A Combi or Split item without a big sprite is still selected at the end, but
                    // opens nothing.
                    if (info.m_BigSprite != null)
                    {
                        OpenBig(info);
                        m_LastItemSelect = Item;
                    }
                }
                else if (info.m_ItemType == ItemType.Tip)
                {
                    OpenBig(info);
                }
                else if (info.m_ItemType == ItemType.BagPop)
                {
                    OpenBagPop(Item.m_Info);
                }
            }
            else//有选中的道具
            {
                // Unselects the old item before either branch, because both branches either
                // reassign or clear m_SelectedItem.
                m_SelectedItem.UnSelect();//正常情况下,选中的那个物品被Unselect
                                          //点击相同道具,则取消选中,相同道具反选
                if (m_SelectedItem == Item)
                {
                    if (m_CSIcon.enabled == true)//放大窗口存在
                    {
                        CloseBig();
                    }
                    else//道具选中才会有的效果,取消选中
                    {
                        if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                        {
                            MissionManager.Instance.ClosePop();
                        }
                    }
                    m_SelectedItem = null;
                    return;
                }

                if (info.m_ItemType == ItemType.Tip)//操作大图
                {
                    OpenBig(info);
                }
                else if (info.m_ItemType == ItemType.Split)
                {
                    OpenBig(info);
                }
                else if (info.m_ItemType == ItemType.Combi)
                {
                    if (info.m_BigSprite != null)
                    {
                        // If the last enlarged item and this one form a recipe pair, the partner's
                        // image is left open and m_LastItemSelect still points at it; otherwise
                        // this item's image replaces it and becomes the pending half.
                        if (m_LastItemSelect == null || !ContainsCombiInfo(m_LastItemSelect.m_Info, info))
                        {
                            OpenBig(info);
                            m_LastItemSelect = Item;
                        }
                    }
                }
                else if (info.m_ItemType == ItemType.BagPop)
                {
                    OpenBagPop(info);
                }
                else
                {
                    // Types with no view of their own close an open enlarged view. The selection
                    // that CloseBig clears is set again below.
                    if (m_CSIcon.enabled == true)//放大窗口存在
                    {
                        CloseBig();
                    }
                }
            }
            m_SelectedItem = Item;
            m_SelectedItem.Select();
        }

        /// <summary>
        /// Puts Info into a slot. It prefers an empty visible slot, then an empty slot that was
        /// hidden, and only then creates a new one. Floating plays the pickup sound and flies an
        /// icon into the slot; SaveData records the pickup.
        /// </summary>
        public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
        {
            if (SaveData)
            {
                GameDataManager.SaveGetBagData(Info.m_ItemName);
            }
            // Counted before the scroll check below, so the new item is already included in the
            // offset.
            m_ItemCount++;
            BagItem item = m_ItemList.Find(a => a.m_Info == null && a.gameObject.activeInHierarchy);
            if (item == null)
            {
                item = m_ItemList.Find(a => a.m_Info == null);
            }
            if (item == null)
            {
                item = AddItem();
            }
            item.Refresh(Info);
            Sort();
            //六个以上道具时产生滑动效果
            if (m_ItemCount > ItemCount)
            {
                m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
                // For example, with 8 items and a row height of 120 the content moves up 2 rows,
                // to y = 240. The Clamped mode during the 0.1 s tween keeps elastic scrolling from
                // fighting the tween.
                int height = m_ItemSpacing * (m_ItemCount - ItemCount);
                // Kills any running scroll tween, so quick pickups do not stack tweens.
                m_VerticalTrans.DOKill();
                m_VerticalTrans.DOAnchorPosY(height, 0.1f).OnComplete(() =>
                {
                    m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
                });
            }
            if (Floating)
            {
                SoundManager.Instance.PlayEffect(SoundName.pickup);
                // The slot icon is shown only when the floating image lands; see FloatingImage.
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    FloatingImage(item);
                });
                UIRoot.Instance.ShowTop(item.m_Info.m_ItemName);
            }
            else
            {
                // Without the flight, the icon is shown at once.
                item.m_Icon.enabled = true;
            }

            return item;
        }

        /// <summary>
        /// Ends the use of the selected item; m_SelectedItem must be non-null. It does not close
        /// the enlarged view.
        /// </summary>
        public void UseItem(bool Destroy = true)
        {
            m_SelectedItem.UnSelect();
            if (Destroy)
            {
                RemoveItem(m_SelectedItem);
                Sort();
            }
            m_SelectedItem = null;
        }

        public bool IsSelectItem()
        {
            if (m_SelectedItem != null)
            {
                return true;
            }
            return false;   
        }

        public bool IsSelect(string name)
        {
            Debug.Log("2020---Welrolio----Window_Bag--IsSelect------");
            // True only when an item is selected and its name matches exactly.
            return m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name);
        }

        /// <summary>
        /// If the selected item has this name, it goes through UseItem so the selection is cleared
        /// too. Otherwise only the first slot with that name is removed.
        /// </summary>
        public void RemoveItemForName(string name)
        {
            if (m_SelectedItem && m_SelectedItem.m_Info.m_ItemName.Equals(name))
            {
                UseItem();
            }
            else
            {
                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
                    {
                        RemoveItem(m_ItemList[i]);
                        Sort();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first filled slot with this exact name; item is null when the method returns
        /// false.
        /// </summary>
        public bool GetItem(string name, out BagItem item)
        {
            item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
            return (item == null) ? false : true;
        }

        public bool HasItem(string name)
        {
            BagItem item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
            return (item == null) ? false : true;
        }

        /// <summary>
        /// Like RemoveItemForName, but it clears a matching selection directly and looks the item
        /// up by name first.
        /// </summary>
        public void DeleteItem(string name)
        {
            BagItem bagItem;
            if (GetItem(name, out bagItem))
            {
                if (m_SelectedItem == bagItem)
                {
                    bagItem.UnSelect();
                    m_SelectedItem = null;
                }
                RemoveItem(bagItem);
                Sort();
            }
        }

        /// <summary>
        /// Moves each empty slot to the end of the layout, in list order. Filled slots keep their
        /// order among themselves, so items close up towards the top.
        /// </summary>
        public void Sort()
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info == null)
                {
                    m_ItemList[i].transform.SetAsLastSibling();
                }
            }
        }

        /// <summary>
        /// Empties the filled slots and resets the count without writing use data, so ResetBagInfo
        /// can refill them from saved data. Slots hidden earlier stay hidden and are reused first
        /// by GetItem's second search.
        /// </summary>
        public void Clear()
        {
            CloseBig();
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
            }
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null)
                {
                    m_ItemList[i].Clear();
                }
            }
            m_ItemCount = 0;
        }

        /// <summary>
        /// Creates a slot under the layout content; SetParent with false keeps the prefab's local
        /// layout values.
        /// </summary>
        private BagItem AddItem()
        {
            Transform trans = Instantiate(m_BagItemPrefab).transform;
            trans.SetParent(m_VerticalTrans, false);
            BagItem item = trans.GetComponent<BagItem>();
            item.Init(this);
            m_ItemList.Add(item);
            return item;
        }

        /// <summary>
        /// Flies a copy of the item's sprite from the pointer to the slot icon over 0.4 s, then
        /// shows the real icon and returns the copy to the pool.
        /// </summary>
        private void FloatingImage(BagItem Item)
        {
            Image floatingImage;
            if (m_FloatingImageStack.Count > 0)
            {
                floatingImage = m_FloatingImageStack.Pop();
            }
            else
            {
                floatingImage = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
                // Keeps the flying image from taking clicks meant for the UI beneath it.
                floatingImage.raycastTarget = false;
                floatingImage.transform.SetParent(transform, false);
            }
            floatingImage.sprite = Item.m_Info.m_Sprite;
            floatingImage.enabled = true;
            RectTransform rectTran = floatingImage.rectTransform;
            // Converts the pointer position through Camera.main, so a main camera must exist.
            floatingImage.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            rectTran.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
            {
                Item.m_Icon.enabled = true;
                floatingImage.enabled = false;
                m_FloatingImageStack.Push(floatingImage);
            });
        }

        /// <summary>
        /// Empties a slot and records the item as used; Item.m_Info must be non-null. The slot
        /// object is kept for reuse.
        /// </summary>
        private void RemoveItem(BagItem Item)
        {
            GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);


            m_ItemCount--;
            if (m_LastItemSelect == Item)
            {
                // A removed item must not stay pending as half of a combination.
                m_LastItemSelect = null;
            }
            Item.Clear();
            // Once six or more items remain, the freed slot is hidden so the column shrinks by one
            // row, and the content scrolls back. For example, 7 items left gives an offset of 1
            // row; 6 left gives 0. Below six, the empty slot stays visible to keep six rows.
            if (m_ItemCount >= ItemCount)
            {
                Item.gameObject.SetActive(false);
                m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
                int height = m_ItemSpacing * (m_ItemCount - ItemCount);
                m_VerticalTrans.DOKill();
                m_VerticalTrans.DOAnchorPosY(height, 0.1f).OnComplete(() =>
                {
                    m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
                });
            }
        }

        /// <summary>
        /// Closes the enlarged view first, so it and the popup are not shown together, then asks
        /// MissionManager to open the item's popup.
        /// </summary>
        private void OpenBagPop(ItemInfo info)
        {
            if (m_CSIcon.enabled)
            {
                m_CSIcon.sprite = null;//清空之前的图片资源
                m_CSBg.enabled = m_CSIcon.enabled = false;
            }
            MissionManager.Instance.OpenBagPop(info.m_ItemName);
        }

        /// <summary>
        /// Called when a popup closes. It clears the selection only if that popup belongs to the
        /// selected item.
        /// </summary>
        public void CloseBagPop(string ItemName)
        {
            if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        /// <summary>
        /// m_CSIcon.enabled is the flag the rest of the class reads as "enlarged view open".
        /// </summary>
        private void OpenBig(ItemInfo Info)
        {
            m_LastItemSelect = null;
            m_CSIcon.sprite = Info.m_BigSprite;
            m_CSIcon.SetNativeSize();
            m_CSBg.enabled = m_CSIcon.enabled = true;
        }

        /// <summary>
        /// Clears both the selection and the pending combination half, as well as hiding the view.
        /// </summary>
        private void CloseBig()
        {
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
            }
            m_SelectedItem = m_LastItemSelect = null;
            m_CSIcon.sprite = null;
            m_CSBg.enabled = m_CSIcon.enabled = false;
        }

        /// <summary>
        /// True if some combination recipe names these two items, in either order.
        /// </summary>
        private bool ContainsCombiInfo(ItemInfo last, ItemInfo now)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
                {
                    return true;
                }
                else if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the recipe for the current selection. Combi needs m_LastItemSelect to be set
        /// and matches the pair in either order; Split matches on the selected name alone. Any
        /// other type, or no match, logs a warning and returns false.
        /// </summary>
        private bool GetCSInfo(out CSInfo CSInfo)
        {
            CSInfo = null;
            if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
            {
                for (int i = 0; i < m_CombiInfos.Length; i++)
                {
                    if (m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)
                        || m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                    {
                        CSInfo = m_CombiInfos[i];
                        break;
                    }
                }
            }
            else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
            {
                for (int i = 0; i < m_SplitInfos.Length; i++)
                {
                    if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                    {
                        CSInfo = m_SplitInfos[i];
                        break;
                    }
                }
            }
            if (CSInfo != null)
            {
                return true;
            }
            Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
            return false;
        }
        //点击道具放大 组合--按钮的点击 拆解
        public void Btn_BigIconClick()
        {
            // Tip items only display an image and have no recipe.
            if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
            {
                return;
            }
            if (m_LastItemSelect == null)
            {
                // With no pending partner, the selected item stands in as its own partner, which
                // is what a Split recipe lookup needs.
                m_LastItemSelect = m_SelectedItem;
            }
            CSInfo CSInfo;
            if (!GetCSInfo(out CSInfo))
            {
                return;
            }

            //进行删除
            if (string.IsNullOrEmpty(CSInfo.m_Part2Name))//不需要合成
            {
                RemoveItem(m_SelectedItem);
            }
            else //需要合成的情况
            {
                BagItem selectBgItem, lastBgItem;
                //选中和被选中的位置互换,方便之后生成新的组合道具
                if (m_SelectedItem.m_Info.m_ItemName.Equals(CSInfo.m_Part1Name))
                {
                    selectBgItem = m_SelectedItem;
                    lastBgItem = m_LastItemSelect;
                }
                else
                {
                    selectBgItem = m_LastItemSelect;
                    lastBgItem = m_SelectedItem;
                }
                if (CSInfo.m_Destroy1)
                {
                    RemoveItem(selectBgItem);
                }
                if (CSInfo.m_Destroy2)
                {
                    RemoveItem(lastBgItem);
                }
            }

            ItemInfo[] infos = new ItemInfo[CSInfo.m_CombiName.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i] = GameDataManager.GetItemInfo(CSInfo.m_CombiName[i]);
            }

            // Removals run before the results are added, so freed slots can be reused and
            // m_ItemCount is already lower when GetItem scrolls.
            Sort();

            // Only the first result is kept and selected; the rest are just added to the bag.
            BagItem gotItem = GetItem(infos[0], true, true);
            for (int i = 1; i < infos.Length; i++)
            {
                GetItem(infos[i], true, true);
            }

            // Records the combination under the first result's name.
            GameDataManager.SaveOperationData("Combine_" + infos[0].m_ItemName);

            // CloseBig clears both selection fields, so the new item is selected after it.
            CloseBig();
            m_LastItemSelect = null;
            m_SelectedItem = gotItem;
            gotItem.Select();
        }

        /// <summary>
        /// 点击关闭放大的图像
        /// </summary>
        public void Btn_CloseBig()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            CloseBig();
        }

        public bool IsContain(string name)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public void RefreshTotalGold()
        {

        }

        /// <summary>
        /// Opens or gets the bag window through WindowManager under WindowName.Window_Bag.
        /// </summary>
        public static Window_Bag OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public static Window_Bag GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, false);
        }

        public void OnClickSetting()
        {
            // Opens the settings window on top of the bag.
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        }
    }

    /// <summary>
    /// A combination or split recipe. Both destroy flags default to true, so both inputs are
    /// consumed unless a flag is cleared.
    /// </summary>
    [System.Serializable]
    public class CSInfo
    {
        public string m_Part1Name;
        public string m_Part2Name;
        public bool m_Destroy1 = true;
        public bool m_Destroy2 = true;
        public string[] m_CombiName;
    }

    /// <summary>
    /// Plain serializable containers holding string fields only; Type defaults to "0".
    /// </summary>
    [System.Serializable]
    public class BagData
    {
        public BagInfo[] bagItem;
    }

    [System.Serializable]
    public class BagInfo
    {
        public string ID = string.Empty;
        public string Name = string.Empty;
        public string Type = "0";
        public string PicName = string.Empty;
        public string BigPicName = string.Empty;
    }

}
