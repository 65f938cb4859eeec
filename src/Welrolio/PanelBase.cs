/*
 * Base for scene panels, shown and hidden by switching their GameObject on and off. Init starts a
 * panel hidden, Open brings it to the front and shows it, and Close hides it. Btn_Open leaves the
 * opening to MissionManager, which receives this panel.
 */
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 场景面板基类
    /// </summary>
    public class PanelBase : MonoBehaviour
    {
        /// <summary>
        /// 打开/关闭时是否黑屏过渡
        /// </summary>
        public bool[] m_IsDrakOpenClose = new bool[2];

        public virtual void Init()
        {
            gameObject.SetActive(false);
        }

        public virtual void Open()
        {
            // Moving the panel last among its siblings makes a UI canvas draw it over the others,
            // before it turns visible.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPanel(this);
        }
    }
}
