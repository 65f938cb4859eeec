/*
 * Plays an eye-blink effect as one DOTween sequence. Two cover images move apart and together
 * while the blink image changes height, then everything is hidden for a second and shown again.
 * After that OnEndCall runs and the mission closes. Open starts the sequence, and Close snaps the
 * images back to height 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace Welrolio{
	public class AlMissionBlink : MissionBase
	{
		public Image m_blinkImage;
		public Image[] m_keepOutImage;
		public Action OnEndCall;

		public void BlinkAnimation(){

			// The callbacks fire at 0, 1, 2, 2.5 and 3.5 seconds, so the whole blink lasts 3.5 s
			// after Open.
			Sequence seq = DOTween.Sequence ();
			seq.AppendCallback(()=>{
				SetActionBlink(853, 1);
			});			
			seq.AppendInterval (1f);
			seq.AppendCallback(()=>{
				SetActionBlink(0, 1);
			});	
			seq.AppendInterval (1f);
			seq.AppendCallback(()=>{
				SetActionBlink(853, 1);
			});	
			seq.AppendInterval (0.5f);
			seq.AppendCallback (()=>{
				m_blinkImage.Hide();
				m_keepOutImage[0].Hide();
				m_keepOutImage[1].Hide();		
			});
			seq.AppendInterval (1f);
			seq.AppendCallback (()=>{
				m_blinkImage.Show ();
				m_keepOutImage[0].Show();
				m_keepOutImage[1].Show();		
				// OnEndCall is read only when this last callback runs, so a caller can assign it
				// right after Open and it will still be used.
				if(OnEndCall!=null){
					OnEndCall.Invoke();
				}
				this.Close();
			});

		}

		public override void Open(){
			base.Open ();
			BlinkAnimation ();
		}

		public override void Close(){
			base.Close ();
			// Collapses the blink image to height 0 and brings both covers to y 0 over 1 s, ready
			// for the next Open.
			SetActionBlink (0,0);
		}

		/// <summary>
		/// value is the blink image's target height, and the covers go to +value/2 and -value/2.
		/// The division is integer division, so 853 places the covers at y 426 and -426.
		/// </summary>
		private void SetActionBlink(int value,float duration){
			m_blinkImage.rectTransform.DOSizeDelta(new Vector2(m_blinkImage.rectTransform.sizeDelta.x,value),duration);
			m_keepOutImage [0].rectTransform.DOLocalMoveY(value/2,duration);
			m_keepOutImage [1].rectTransform.DOLocalMoveY(-value/2,duration);
		}
	}
}
