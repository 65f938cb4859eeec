/*
 * A popup tied to one bag item. On close, it removes the item from the bag when every attached
 * operation reports 1; otherwise it just tells the bag the popup closed. Init takes the item name
 * from its first parameter and initialises each operation.
 */
using UnityEngine;
namespace Welrolio
{
    public class BagPopBase : PopBase
    {
        public string m_BagItemName { get; protected set; }
        public OperationBase[] m_Operations;
        protected bool m_IsDelete;
        public override void Init(params string[] parameters)
        {
            base.Init(parameters);
            if (parameters.Length > 0)
            {
                m_BagItemName = parameters[0];
            }

            for (int i = 0; i < m_Operations.Length; i++)
            {
                m_Operations[i].Init();
            }
        }
        public override void Close()
        {
            base.Close();

            // Must run before the check below, because it decides m_IsDelete.
            ChargeDelete();
            if (!string.IsNullOrEmpty(m_BagItemName))
            {          
                if (m_IsDelete)
                {
                    // A finished item is deleted from the bag and MissionManager destroys its
                    // popup. An unfinished one only has its bag popup closed.
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);

                    MissionManager.Instance.DestroyBagPop(m_BagItemName);

                }
                else
                {
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
                }
            }
        }
        /// <summary>
        /// 判断是否删除
        /// </summary>
        public virtual void ChargeDelete()
        {
            // With no operations, m_IsDelete keeps its current value. It is set to true only when
            // every operation's m_Value equals 1.
            if (m_Operations == null || m_Operations.Length <= 0)
            {
                return;
            }

            for (int i = 0; i < m_Operations.Length; i++)
            {
                if (m_Operations[i].m_Value != 1)
                {
                    return;
                }
            }

            m_IsDelete = true;
        }
    }
}
