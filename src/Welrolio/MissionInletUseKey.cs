/*
 * Door hotspot. With the needed item selected, it plays the door-opening and zoom animation, but
 * grants and removes items and sets m_Value right away, before the animation ends. When the item
 * is not selected, it shows the configured failure text and/or chat.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class MissionInletUseKey : OperationItem
    {
        public Image m_doorOpen;
        public Image m_door;
        public Image m_bgImage;
        public Image m_openDoorBg;
        public Image m_policeImage;
        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            //先判断是否需要选中某一物品
            if (!string.IsNullOrEmpty(m_NeedSelectItemName) && !bag.IsSelect(m_NeedSelectItemName))
            {
                if (!string.IsNullOrEmpty(m_FailedTopTextId))
                {
                    UIRoot.Instance.ShowTop(m_FailedTopTextId);
                }
                if (!string.IsNullOrEmpty(m_FailedChatId))
                {
                    Window_Chat.ChargeStartChat(m_FailedChatId, () =>
                    {
                    }, false);
                }
                return;
            }
            LockAction();

            // This runs right after LockAction starts its sequence, so the bag changes while the
            // door is still animating.
            for (int i = 0; i < m_GetItemNames.Length; i++)
            {
                bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
            }
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }
            m_Value = 1;
        }

        private void LockAction()
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            m_door.Hide();
            Sequence sequence = DOTween.Sequence();
            // Timeline after the open sprite appears: a 0.5 s pause, then a 1.5 s move and 1.8x
            // scale of the background. The open view and police are then shown, followed by a 1 s
            // pause, CompleteTween and release of input.
            sequence.Append(m_doorOpen.Show());
            sequence.AppendInterval(0.5f);
            sequence.AppendCallback(() =>
            {
                m_bgImage.rectTransform.DOLocalMove(new Vector3(30f, -217f, 0), 1.5f);
                m_bgImage.rectTransform.DOScale(new Vector3(1.8f, 1.8f, 1.8f), 1.5f);
            });
            sequence.AppendInterval(1.5f);
            sequence.AppendCallback(() =>
            {
                m_openDoorBg.Show();
                m_policeImage.Show();
            });
            sequence.AppendInterval(1f);
            sequence.AppendCallback(() =>
            {
                CompleteTween();
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
    }
}
