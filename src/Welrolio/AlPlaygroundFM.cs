/*
 * A dial lock: each trigger image is rotated by one fixed angle per key step. The target key is
 * read from the values stored under "AlSuperintendentFMMyKey" 0–3 (default 5,2,1,4). The player's
 * key is read from m_OpreationName + "MyKey" 0–3 (default 3,1,6,2). Clicks step one dial forward
 * or back, save it, and open the lock once all four values match the target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
	public class AlPlaygroundFM : LockBase
	{
		protected RectTransform[] m_Trans;
		public int m_MaxKey;

		private int[] m_Key;
		private int[] m_MyKey;

		protected int m_Power;

		protected override void OpenInit ()
		{ 
			m_Trans = new RectTransform[m_Triggers.Length];
			// Integer division gives the degrees per step, so m_MaxKey 8 gives -45. m_MaxKey must
			// be nonzero.
			m_Power = -360 / m_MaxKey;
			SetKey ();
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Trans [i] = m_Triggers [i].rectTransform;
				// Only the first four triggers (the key length) are turned to show their value.
				if (i < m_Key.Length) {
					m_Trans [i].Rotate (new Vector3 (0, 0, m_Power * m_Key [i]));
				}
			}
			base.OpenInit ();
		}

		protected override void CloseInit ()
		{ 
			// GetMyKey must run first because the loop below reads m_MyKey.
			GetMyKey ();
			m_Trans = new RectTransform[m_Triggers.Length];
			m_Power = -360 / m_MaxKey;
			for (int i = 0; i < m_Triggers.Length; i++) {
				m_Trans [i] = m_Triggers [i].rectTransform;
				if (i < m_MyKey.Length) {
					m_Trans [i].Rotate (new Vector3 (0, 0, m_Power * m_MyKey [i]));
				}
			}
			base.CloseInit ();
		}

		public void Btn_TriggerLeftClick(int index){
			SoundManager.Instance.PlayEffect (m_touchSoundName);
			// Steps back with wrap-around: with m_MaxKey 8, a value of 0 becomes 7.
			m_MyKey [index] = m_MyKey [index] - 1;
			if (m_MyKey [index] < 0) {
				m_MyKey [index] = m_MaxKey - 1;
			}
			// Turns opposite to Btn_TriggerClick, by one step around the world axis.
			m_Trans [index].DORotate (new Vector3 (0, 0, -m_Power), 0.1f, RotateMode.WorldAxisAdd);
			GameDataManager.SaveMissionMyKey (m_OpreationName + "MyKey" + index , m_MyKey [index]);
			Debug.Log (m_MyKey [index]);
			// Any mismatch leaves the lock closed. Only a full four-value match reaches LockOpen.
			for (int i = 0; i < m_MyKey.Length; i++) {
				if(m_MyKey[i]!=m_Key[i])
				{
					return;
				}
			}
			LockOpen ();
		}
		public override void Btn_TriggerClick (int index)
		{ 
			SoundManager.Instance.PlayEffect (m_touchSoundName);
			// Steps forward with wrap-around: with m_MaxKey 8, a value of 7 becomes 0.
			m_MyKey [index] = (++m_MyKey [index]) % m_MaxKey;
			m_Trans [index].DORotate (new Vector3 (0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
			GameDataManager.SaveMissionMyKey (m_OpreationName + "MyKey" + index , m_MyKey [index]);
			Debug.Log (m_MyKey [index]);
			for (int i = 0; i < m_MyKey.Length; i++) {
				if(m_MyKey[i]!=m_Key[i])
				{
					return;
				}
			}
			LockOpen ();
		}

		private void SetKey(){
			m_Key = new int[4];
			int[] defaultKey = new int[4]{ 5,2,1,4 };
			for (int i = 0; i < m_Key.Length; i++) {
				// The target comes from saved values with a fixed name, not from this object's
				// m_OpreationName.
				m_Key [i] = GameDataManager.GetMissionMyKey ("AlSuperintendentFMMyKey" + i, defaultKey [i]);
			}
		}

		private void GetMyKey(){
			m_MyKey = new int[4];
			int[] defaultKey = new int[4]{ 3,1,6,2 };
			for (int i = 0; i < m_MyKey.Length; i++) {
				m_MyKey [i] = GameDataManager.GetMissionMyKey (m_OpreationName + "MyKey" + i, defaultKey [i]);
			}
		}

		public override void Open(){
			base.Open ();
			// Re-reads the target so that values saved since the last open are used.
			SetKey ();
		}

		#region 解锁结算

		public override void LockOpen ()
		{
			// Saves the "AlSuperintendentFM" completion flag before the base unlock runs.
			GameDataManager.SaveOperationData ("AlSuperintendentFM");
			base.LockOpen ();
		}

		#endregion
	}
}
