/*
 * Makes a jigsaw piece draggable and snaps it onto m_RegionPos when it is dropped within
 * m_MistakeValue on both axes. It saves its position and completion under keys built from the
 * controller's and the piece's object names. Init restores that state: a completed piece is placed
 * on its target and hidden, and an unfinished one reappears at its saved position. After each drop
 * the piece checks itself first and then asks m_Controller to check the whole puzzle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    public class JigsawPart : DragBase
    {
        public Image m_Trigger;
        public bool m_Complete { get; private set; }
        public LockJigsawBase m_Controller;
        public float m_MistakeValue = 10;
        public Vector2 m_RegionPos;
        private string m_KeyName;
        public override void Init()
        {
            base.Init();
            m_Trigger = GetComponent<Image>();
            // Example: controller "Lock" and piece "P1" give "LockP1", so the saved keys are
            // "LockP1Complete", "LockP1PosX" and "LockP1PosY".
            m_KeyName = m_Controller.gameObject.name + gameObject.name;

            if (GameDataManager.GetOpreationData(m_KeyName + "Complete"))
            {
                m_Trigger.Visiable(false);
                m_Complete = true;
                float x = GameDataManager.GetMissionData(m_KeyName + "PosX", m_trans.anchoredPosition.x);
                float y = GameDataManager.GetMissionData(m_KeyName + "PosY", m_trans.anchoredPosition.y);
                m_trans.anchoredPosition = m_RegionPos;
                // As first sibling the solved piece is drawn beneath the pieces still being
                // placed.
                m_Trigger.rectTransform.SetAsFirstSibling();
            }
            else
            {
                // When the controller requires pieces to be set first, an unset piece returns
                // here, leaving its visibility and position as they are.
                if (m_Controller.m_NeedSetAll && !GameDataManager.GetOpreationData("Set" + m_KeyName))
                {
                    return;
                }
                m_Trigger.Visiable(true);
                float x = GameDataManager.GetMissionData(m_KeyName + "PosX", m_trans.anchoredPosition.x);
                float y = GameDataManager.GetMissionData(m_KeyName + "PosY", m_trans.anchoredPosition.y);
                m_trans.anchoredPosition = new Vector2(x, y);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            // As last sibling the dragged piece draws above the others.
            m_trans.SetAsLastSibling();
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            // The position is saved on every drop, right or wrong, so Init can put the piece back
            // where it was left.
            GameDataManager.SaveMissionData(m_KeyName + "PosX", m_trans.anchoredPosition.x.ToString());
            GameDataManager.SaveMissionData(m_KeyName + "PosY", m_trans.anchoredPosition.y.ToString());
            ChargeCorrect();
            m_Controller.ChargeCorrect();
        }
        /// <summary>
        /// Marks the piece solved wherever it is, with the same effects as a passing ChargeCorrect.
        /// </summary>
        public void SetComplete()
        {
            GameDataManager.SaveOperationData(m_KeyName + "Complete");
            m_Trigger.raycastTarget = false;
            m_Trigger.rectTransform.DOAnchorPos(m_RegionPos, 0.1f);
            m_Trigger.rectTransform.SetAsFirstSibling();
            m_Complete = true;
        }

        public bool ChargeCorrect()
        {
            // Tolerance example: with target (100, 50) and m_MistakeValue 10, a drop at (108, 41)
            // passes on both axes and snaps, while (112, 50) fails on x.
            if (Mathf.Abs(m_trans.anchoredPosition.x - m_RegionPos.x) <= m_MistakeValue)
            {
                if (Mathf.Abs(m_trans.anchoredPosition.y - m_RegionPos.y) <= m_MistakeValue)
                {
                    GameDataManager.SaveOperationData(m_KeyName + "Complete");
                    m_Trigger.raycastTarget = false;

                    // The short tween pulls the piece exactly onto the target after an approximate
                    // drop.
                    m_Trigger.rectTransform.DOAnchorPos(m_RegionPos, 0.1f);
                    m_Trigger.rectTransform.SetAsFirstSibling();
                    m_Complete = true;
                    return true;
                }
            }
            return false;
        }
    }
}
