/*
 * Works as a toggle. When not done, it needs the selected item, gives m_GetItemNames, takes
 * m_DeleteItemNames, saves 1 and runs CompleteTween. When done, it swaps the items back, saves 0
 * and runs FlipTween.
 */
using UnityEngine.EventSystems;

namespace Welrolio
{
    /// <summary>
    /// 操作获得置换
    /// </summary>
    public class OperationGetSet : OperationBase,IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // Undoing needs no selected item. It removes the items that were given and returns the
            // ones that were taken, in the reverse roles of the forward branch.
            if (m_Value == 1)
            {
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    Bag.DeleteItem(m_GetItemNames[i]);
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    Bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]));
                }
                m_Value = 0;
                // FlipTween leaves texts and m_DeleteOperationName's saved value as CompleteTween
                // set them.
                FlipTween();
            }
            else
            {
                if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !Bag.IsSelect(m_NeedSelectItemName))
                {
                    if (!string.IsNullOrEmpty(m_FailedTopTextId))
                    {
                        UIRoot.Instance.ShowTop(m_FailedTopTextId);
                    }
                    return;
                }
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    Bag.DeleteItem(m_DeleteItemNames[i]);
                }
                m_Value = 1;
                CompleteTween();
            }
        }
    }

}
