/*
 * Drags a magnifier lens over a picture and shows a shifted, enlarged copy inside a mask that
 * follows the lens. Init records the start position and sets m_Min and m_Max from how far the big
 * picture overhangs the mask. OnDrag moves the big picture opposite to the lens, scaled by
 * m_PixelRate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welrolio
{
    public class MagnifierBase : DragBase
    {
        public RectTransform m_MaskTrans;
        public RectTransform m_BigPicTrans;
        public Vector2 m_PixelRate;
        protected Vector2 m_MagnifierRegionPos;
        /// <summary>
        /// 显示时初始化 (放大镜没有锁调用Init)
        /// </summary>
        private void Start()
        {
            Init();
        }
        public override void Init()
        {
            m_MagnifierRegionPos = m_trans.anchoredPosition;
            // Example: a big picture 800 wide, a mask 200 wide and a rate of 2 give an offset of
            // 300, so x may move 150 either side of the start.
            var offset = (m_BigPicTrans.sizeDelta - m_MaskTrans.sizeDelta) * 0.5f;
            m_Max.x = m_MagnifierRegionPos.x + offset.x / m_PixelRate.x;
            m_Max.y = m_MagnifierRegionPos.y + offset.y / m_PixelRate.y;
            m_Min.x = m_MagnifierRegionPos.x - offset.x / m_PixelRate.x;
            m_Min.y = m_MagnifierRegionPos.y - offset.y / m_PixelRate.y;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            m_MaskTrans.anchoredPosition = m_trans.anchoredPosition;
            // At the start position the big picture sits at zero; moving the lens +10 in x with
            // rate 2 moves it to -20.
            var pos = new Vector2((m_MagnifierRegionPos.x - m_trans.anchoredPosition.x) * m_PixelRate.x,
                (m_MagnifierRegionPos.y - m_trans.anchoredPosition.y) * m_PixelRate.y);
            m_BigPicTrans.anchoredPosition = pos;
        }
    }
}
