/*
 * Stores a callback in PlayAnim and runs it when AnimEnd is called, doing nothing if none is
 * stored.
 */
using UnityEngine;
using System;

namespace Welrolio
{
    public class EndAnim : MonoBehaviour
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
