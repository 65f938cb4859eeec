/*
 * Base for pop-up windows, hidden and shown by switching their GameObject. Opening and closing
 * from buttons go through MissionManager rather than Open and Close directly. PopBaseShake jiggles
 * the window in place with a DOTween shake.
 */
using DG.Tweening;
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 弹窗基类
    /// </summary>
    public class PopBase : MonoBehaviour
    {
        /// <summary>
        /// 是否显示弹窗背景
        /// </summary>
        public bool m_ShowFg = true;
        /// <summary>
        /// 打开弹窗的名称
        /// </summary>
        public string m_OpenPopName = string.Empty;

        /// <summary>
        /// The base ignores parameters and only hides the pop, so a pop always starts hidden until
        /// opened.
        /// </summary>
        public virtual void Init(params string[] parameters)
        {
            gameObject.SetActive(false);
        }

        public virtual void Open()
        {
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPop(this);
        }

        public void Btn_Close()
        {
            // No pop is passed, so which pop closes is up to MissionManager, not necessarily this
            // one.
            MissionManager.Instance.ClosePop();
        }

        /// <summary>
        /// 弹窗抖动
        /// </summary>
        public virtual void PopBaseShake()
        {
            RectTransform trans = transform as RectTransform;
            // Finishes any tween still running on this window, such as an earlier shake, so the
            // new shake starts from and returns to the resting position, not a shaken offset.
            trans.DOComplete();
            trans.DOShakeAnchorPos(0.5f, 10);
        }
    }
}
