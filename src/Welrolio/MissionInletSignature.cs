/*
 * Signature hotspot. If the required bag item is selected, or none is required, it animates a pen
 * signing and then grants and removes items and marks the item done. Otherwise it shows the
 * configured failure text and/or chat. Input is blocked through the loading background for the
 * whole animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    public class MissionInletSignature : OperationItem
    {
        public Image m_penImage;
        public Image m_signatureImage;
        public Image m_penPutImage;
        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            // An empty required name skips the selection check.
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

            SignatureAction();
        }

        private void SignatureAction()
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(m_penImage.Show());
            sequence.AppendCallback(() =>
            {
                // These tweens run outside the sequence, so the one-second interval after them is
                // what waits for the jump and the fill.
                m_penImage.rectTransform.DOJumpAnchorPos(new Vector2(190, -42), 40, 3, 1);
                m_signatureImage.DOFillAmount(1, 1);
            });
            sequence.AppendInterval(1f);
            sequence.Append(m_penImage.Hide());
            sequence.Append(m_penPutImage.Show());
            sequence.AppendCallback(() =>
            {
                // Items change only after the animation finishes, together with m_Value and
                // CompleteTween.
                for (int i = 0; i < m_GetItemNames.Length; i++)
                {
                    Bag.GetItem(GameDataManager.GetItemInfo(m_GetItemNames[i]), true, true);
                }
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    Bag.DeleteItem(m_DeleteItemNames[i]);
                }
                m_Value = 1;
                CompleteTween();
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
    }
}
