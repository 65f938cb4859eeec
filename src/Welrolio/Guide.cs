/*
 * A full-screen tutorial overlay that lets the game go on only when the player clicks the
 * highlighted spot. Init sizes the mask to the screen and hides the overlay. Either InitClick
 * stores the target point, the radius, a save key and a callback, then shows the text and places
 * the finger. OnPointerClick ignores clicks outside the radius; a click inside hides the overlay,
 * saves the key, passes the click on to the target object if there is one and then runs the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 新手引导 遮住全屏 只有点中目标才继续
    /// </summary>
    public class Guide : MonoBehaviour, IPointerClickHandler
    {
        public Image m_Mask;
        public RectTransform m_Finger;
        public Text m_Text;

        private Transform m_Target;
        private Vector3 m_TargetPos;
        private float m_Radius;
        private string m_GuideKey;
        private Action m_CallBack;

        public void Init()
        {
            // Sized to the full screen so the overlay receives every click.
            m_Mask.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 引导点击某个物体
        /// </summary>
        public void InitClick(string TextId, Transform Target, float Radius, string GuideKey, Action CallBack, int Direction = 0)
        {
            m_Target = Target;
            // The target's world position is read once here; if the target moves later, the hit
            // point does not follow.
            Show(TextId, Target.position, Radius, GuideKey, CallBack, Direction);
        }

        /// <summary>
        /// 引导点击某个位置(本地坐标)
        /// </summary>
        public void InitClick(string TextId, Vector2 Pos, float Radius, string GuideKey, Action CallBack, int Direction = 0)
        {
            m_Target = null;
            // With no target object, only the callback runs on success; the local Pos is converted
            // to world space through this overlay's transform.
            Show(TextId, transform.TransformPoint(Pos), Radius, GuideKey, CallBack, Direction);
        }

        private void Show(string TextId, Vector3 TargetPos, float Radius, string GuideKey, Action CallBack, int Direction)
        {
            m_TargetPos = TargetPos;
            m_Radius = Radius;
            m_GuideKey = GuideKey;
            m_CallBack = CallBack;
            gameObject.SetActive(true);
            // Last sibling draws on top and receives clicks before its siblings.
            transform.SetAsLastSibling();
            m_Text.gameObject.SetActive(!string.IsNullOrEmpty(TextId));
            if (!string.IsNullOrEmpty(TextId))
            {
                m_Text.SetText(TextId);
            }
            Vector2 offset = Vector2.zero;
            // The finger is placed Radius away on the side opposite its direction: with Down and a
            // radius of 80 it sits 80 above the target, and any other value leaves it on the
            // target.
            switch ((CursorDirection)Direction)
            {
                case CursorDirection.Down: offset = new Vector2(0, Radius); break;
                case CursorDirection.Up: offset = new Vector2(0, -Radius); break;
                case CursorDirection.Left: offset = new Vector2(Radius, 0); break;
                case CursorDirection.Right: offset = new Vector2(-Radius, 0); break;
                case CursorDirection.LeftDown: offset = new Vector2(Radius, Radius); break;
            }
            m_Finger.position = TargetPos + (Vector3)offset;
        }

        /// <summary>
        /// 点中目标: 记录引导 把点击交给目标 继续下一步
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // The click's position is measured against the stored point; a click 120 away with a
            // radius of 100 is ignored and the overlay stays.
            if (Vector2.Distance(eventData.position, m_TargetPos) > m_Radius)
            {
                return;
            }
            // The overlay is hidden before the callback runs, so the callback can open the next
            // step.
            gameObject.SetActive(false);
            GameDataManager.SaveQuidData(m_GuideKey);
            if (m_Target != null)
            {
                // ExecuteHierarchy delivers the click to the target or to the nearest parent that
                // handles clicks, as if the overlay were not there.
                ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(m_Target.gameObject, eventData, (handler, data) => handler.OnPointerClick((PointerEventData)data));
            }
            m_CallBack?.Invoke();
        }
    }
}
