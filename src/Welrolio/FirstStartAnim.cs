/*
 * Runs a fixed intro sequence. It fades the back image out, then alternates scripted chats with
 * the pay-money animation twice. After that it shows the end state with a sound and a last chat,
 * then fades the image back in and calls the caller's callback. Each step starts only from the
 * completion callback of the step before, so the nesting enforces the order. m_ChatState and the
 * animation objects are switched on and off so that only one of them shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


namespace Welrolio
{
	public class FirstStartAnim : MonoBehaviour 
	{
        public Image m_BackImage;
        public GameObject m_Standby;
        public GameObject m_ChatState;
        public PayMoneyAnim m_PayMoney;
        public EndAnim m_EndState;
        Action m_EndCall;
		public void ShowAnim(Action endCall)
        {
            m_EndCall = endCall;
            m_BackImage.DOFade(0, 1.5f).OnComplete(() =>
            {
                m_Standby.SetActive(false);
                m_ChatState.SetActive(true);
                // Once the cover is transparent it stops catching clicks, so input reaches the
                // chat UI beneath; the final fade-in does not turn this back on.
                m_BackImage.raycastTarget = false;
                Window_Chat.StartChatByID("10190", () =>
                {
                    m_ChatState.SetActive(false);
                    m_PayMoney.gameObject.SetActive(true);
                    // PlayAnim only stores this callback; the next chat starts when
                    // PayMoneyAnim.AnimEnd is called.
                    m_PayMoney.PlayAnim(() =>
                    {
                        m_ChatState.SetActive(true);
                        m_PayMoney.gameObject.SetActive(false);

                        Window_Chat.StartChatByID("10191", () =>
                        {
                            m_ChatState.SetActive(false);
                            m_PayMoney.gameObject.SetActive(true);
                            m_PayMoney.PlayAnim(() =>
                            {
                                m_PayMoney.gameObject.SetActive(false);
                                m_ChatState.SetActive(true);

                                Window_Chat.StartChatByID("10192", () =>
                                {
                                    m_ChatState.SetActive(false);
                                    m_EndState.gameObject.SetActive(true);
                                    SoundManager.Instance.PlayEffect(SoundName.tussle);
                                    m_EndState.PlayAnim(()=> 
                                    {
                                        Window_Chat.StartChatByID("10193", () =>
                                        {
                                            // Fades the cover back to opaque over one second
                                            // before handing control back.
                                            m_BackImage.DOFade(1, 1).OnComplete(() =>
                                            {
                                                // A null callback lets the sequence end silently.
                                                if (m_EndCall != null)
                                                {
                                                    m_EndCall();
                                                }
                                            });
                                        }, true);
                                    });
                                }, true);

                            });
                        }, true);

                    });

                }, false);
            });
        }
	}
}
