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

			Sequence seq = DOTween.Sequence ();
			seq.AppendCallback(()=>{
				int value = 853;
				float times = 1;
				SetActionBlink(value,times);
			});			
			seq.AppendInterval (1f);
			seq.AppendCallback(()=>{
				int value = 0;
				float times = 1;
				SetActionBlink(value,times);
			});	
			seq.AppendInterval (1f);
			seq.AppendCallback(()=>{
				int value = 853;
				float times = 1;
				SetActionBlink(value,times);			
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
			SetActionBlink (0,0);
		}

		private void SetActionBlink(int value,float times){
			m_blinkImage.rectTransform.DOSizeDelta(new Vector2(m_blinkImage.rectTransform.sizeDelta.x,value),times);
			m_keepOutImage [0].rectTransform.DOLocalMoveY(value/2,times);
			m_keepOutImage [1].rectTransform.DOLocalMoveY(-value/2,times);
		}
	}
}
