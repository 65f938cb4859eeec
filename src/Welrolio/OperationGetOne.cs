/*
 * When clicked, and only if the required item is selected, adds to the bag each listed item it
 * does not already hold, then runs CompleteTween and saves 1. m_DeleteItemNames is not used here.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 操作获得一个
    /// </summary>
    public class OperationGetOne : OperationBase,IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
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
                // The HasItem check means repeated clicks never give duplicates, though
                // CompleteTween still runs again each time.
                if (!Bag.HasItem(m_GetItemNames[i]))
                {
                    Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
                }
            }
            CompleteTween();
            m_Value = 1;
        }
    }

}
