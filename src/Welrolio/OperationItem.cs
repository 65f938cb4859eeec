/*
 * Handles a click on a scene object that acts on the bag. It runs a chain of checks against the
 * item selected in Window_Bag and stops at the first one that fails. Only when every check passes
 * does it add and remove bag items, set m_Value to 1 and play the completion tween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

namespace Welrolio
{
    /// <summary> 
    /// 操作物品
    /// </summary>
    public class OperationItem : OperationBase, IPointerClickHandler
    {
        private static Action ps;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            //所放物品跟需求物品相同时返回
            if (! string.IsNullOrEmpty(m_assignFailedSelectItemName)
                && window.IsSelect(m_assignFailedSelectItemName)
                && !string.IsNullOrEmpty(m_assignFailedTopId))
            {
                // This runs before the required-item test, so selecting this particular wrong item
                // shows its own hint and skips the failure text and chat.
                UIRoot.Instance.ShowTop(m_assignFailedTopId);
                return;
            }

            //检查是否需要选中物品
            if (!string.IsNullOrEmpty(m_NeedSelectItemName)
                && (window.IsSelect(m_NeedSelectItemName) == false))
            {
                // The hint and the chat are each optional; if both are set, both fire before the
                // method returns.
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }

                if (!string.IsNullOrEmpty(m_FailedChatId))
                {
                    Window_Chat.ChargeStartChat(m_FailedChatId, ()=> { }, false);
                }
                return;
            }

            //检查是否能完成需要完成的操作
            if (!string.IsNullOrEmpty(m_lastOperationName) && GameDataManager.GetOpreationData(m_lastOperationName) == false)
            {
                // The operation named here must already be recorded as done; otherwise the click
                // is ignored without any message.
                return;
            }

            //完成
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                // Each name is looked up through GameDataManager.GetItemInfo before it is added to
                // the bag.
                window.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
            }

            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                window.DeleteItem(m_DeleteItemNames[i]);
            }
            m_Value = 1;
            CompleteTween();

        }

    }
}
