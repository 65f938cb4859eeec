/*
 * When clicked, checks that the required item is selected and that the earlier operation is done,
 * then plays the optional chat. Only after the chat ends does it give and take items, run
 * CompleteTween and save 1. Nothing here checks m_Value, so each click that passes the checks
 * repeats the whole sequence.
 */
using UnityEngine.EventSystems;

namespace Welrolio
{
    /// <summary>
    /// 操作对话
    /// </summary>
    public class OperationChat : OperationItem,IPointerClickHandler
    {
        /// <summary>
        /// 对话id
        /// </summary>
        public string m_ChatID;

        /// <summary>
        /// 需要之前的操作
        /// </summary>
        public string m_NeedPreOperation;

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
            // If the earlier operation is not done, the click is ignored without a message, unlike
            // the item check above.
            if (!string.IsNullOrEmpty(m_NeedPreOperation) && !GameDataManager.GetOpreationData(m_NeedPreOperation))
            {
                return;
            }
            if (!string.IsNullOrEmpty(m_ChatID))
            {
                Window_Chat.ChargeStartChat(m_ChatID, () =>
                {
                    OperationOk(Bag);
                });
            }
            else
            {
                OperationOk(Bag);
            }
        }

        private void OperationOk(Window_Bag Bag)
        {
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]));
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                Bag.DeleteItem(m_DeleteItemNames[i]);
            }
            // m_Value is written after CompleteTween, so if m_DeleteOperationName matches
            // m_OperationName, the 0 that CompleteTween writes is overwritten with 1.
            CompleteTween();
            m_Value = 1;
        }
    }

}
