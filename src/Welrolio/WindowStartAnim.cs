/*
 * When AnimEnd is called, the opening animation is marked as shown and OnAnimEndCall runs if set.
 */
namespace Welrolio
{
    using System;
    using UnityEngine;
    public class WindowStartAnim : MonoBehaviour
    {
        public Animation m_Anim;
        public Action OnAnimEndCall;
        [HideInInspector]
        public bool isShow;

        public void AnimEnd()
        {
            isShow = true;
            if (OnAnimEndCall != null)
                OnAnimEndCall();         
        }
    }
}
