/*
 * Holds one callback set by PlayAnim and invokes it whenever AnimEnd is called, ignoring the call
 * when none is set; PlayAnim starts nothing itself.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;

namespace Welrolio
{
    public class PayMoneyAnim : MonoBehaviour
    {
        Action OnEndCall;
        public void PlayAnim(Action endcall)
        {
            OnEndCall = endcall;
        }
        public void AnimEnd()
        {
            if (OnEndCall!=null)
            {
                OnEndCall();
            }
        }


    }
}
