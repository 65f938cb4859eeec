/*
 * The room mission shows or hides the door, blocks or allows clicks, and starts chats based on
 * saved progress flags. Open checks these flags in a fixed priority. RepairLadder hides the UI,
 * fades in a shade with day text, and then calls RepairLadderOver. RepairLadderOver plays the
 * shared blink, an optional shake, and finally restores the windows and starts a chat that sets
 * the door state. Btn_OnClickBack decides when the player may leave to "MissionInlet", and the
 * remaining methods handle the chair, poster and blade items.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio{
	public class MissionRoom : MissionBase {
		public Image m_doorImage;
		public Image m_doorAnyChat;
		public BagPopBase m_chairPop;

		public override void Init (MissionName Name)
		{
			base.Init (Name);
		}

		public override void Open(){
			base.Open ();
			// The door starts hidden, so only branches that call Visiable show it.
			m_doorImage.InVisiable ();
			// Only the first matching branch runs. Once "AlAWorkshopStoveGetKey" is saved, every
			// later flag is ignored.
			if (GameDataManager.GetOpreationData ("AlAWorkshopStoveGetKey")) {
				// After chat 10074 the door stays hidden and unclickable until the workshop key
				// has been used. Before that chat, the ladder sequence plays.
				if (GameDataManager.GetWatchChat ("10074")) {
					m_doorImage.InVisiable ();
					m_doorAnyChat.raycastTarget = false;
					if (GameDataManager.GetOpreationData ("AlRoomUseWorkshopKey")) {
						m_doorImage.Visiable ();
					}
				} else {
					RepairLadder();
				}
			} else if (GameDataManager.GetOpreationData ("AlRoomLadderUp") && !GameDataManager.GetOpreationData ("WatchChat10009")) {
				RepairLadder();
			} else if (GameDataManager.GetOpreationData ("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData ("RoomNoteBookPanelStar")) {
				m_doorAnyChat.raycastTarget = false;
				Window_Chat.ChargeStartChat ("10091", null, true);
			} else if (GameDataManager.GetOpreationData ("WatchChat10018")) {
				m_doorImage.Visiable ();
			} else if (GameDataManager.GetOpreationData ("WatchChat10009")) {
				if (GameDataManager.GetOpreationData ("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData ("WelrolioUseWorkshopKey")) {
					m_doorImage.InVisiable ();
					m_doorAnyChat.raycastTarget = false;
				} else {
					m_doorImage.Visiable ();
					m_doorAnyChat.raycastTarget = true;
					m_doorImage.raycastTarget = true;
				}
			} else if(!GameDataManager.GetOpreationData ("AlRoomLadderUp")){
				Window_Chat.ChargeStartChatNoSave ("10062");
			}
		}

		public void OnClickStar(){
			// The ladder sequence starts only after chat 10017 ends.
			Window_Chat.ChargeStartChat ("10017", () => {
				RepairLadder ();
			}, false);
		}

		public void OnClickShade(){
			// Fades the shade away, waits 1 s, then plays chat 10018. The shade stops catching
			// clicks only after that chat ends.
			UIRoot.Instance.m_shadeImage.Hide ();
			CoroutineManager.Instance.DelayStart (1f, () => {
				Window_Chat.ChargeStartChat ("10018", () => {
					UIRoot.Instance.m_shadeImage.raycastTarget = false;
				}, false);
			});
		}

		public void RepairLadder(){
			// Closes popups, makes the shade block input, and hides the common and bag windows so
			// nothing else is clickable during the sequence.
			MissionManager.Instance.CloseAllPop ();
			UIRoot.Instance.m_shadeImage.raycastTarget = true;
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive (false);
			WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive (false);
			Sequence seq = DOTween.Sequence ();
			// The shade's fade-in tween is part of the sequence, so the text callback waits for
			// it.
			seq.Append(UIRoot.Instance.m_shadeImage.Show ());
			seq.AppendCallback (()=>{
				Text dayText = UIRoot.Instance.m_shadeImage.rectTransform.Find("dayText").GetComponent<Text>();
				// Day text is chosen by progress: "538" with the stove key, otherwise "537" with
				// the blade, otherwise "536".
				if (GameDataManager.GetOpreationData ("AlAWorkshopStoveGetKey")) {
					dayText.SetText("538");
				} else if (GameDataManager.GetOpreationData ("WelrolioClinicGetBlade")) {
					dayText.SetText("537");
				} else {
					dayText.SetText("536");
				}
				dayText.Show(1f);
			});
			// The 1 s text fade-in started in the callback is not appended, so it runs inside this
			// 2 s wait.
			seq.AppendInterval (2f);
			seq.Append(UIRoot.Instance.m_shadeImage.rectTransform.Find("dayText").GetComponent<Text>().Hide(1f));
			seq.AppendCallback (()=>{
				RepairLadderOver ();
			});
		}

		void RepairLadderOver(){
			Debug.Log ("2020---MissionRoom----RepairLadderOver-----1");
			UIRoot.Instance.m_shadeImage.raycastTarget = false;
			UIRoot.Instance.m_shadeImage.InVisiable ();
			Debug.Log ("2020---MissionRoom----RepairLadderOver-----2");
			// Assigning OnEndCall after Open still works, because the blink reads it only at its
			// last step, 3.5 s later.
			UIRoot.Instance.m_missionBlink.Open ();
			Debug.Log ("2020---MissionRoom----RepairLadderOver-----3");
			// The screen shakes only in the stove-key stage.
			if (GameDataManager.GetOpreationData ("AlAWorkshopStoveGetKey")) {
				UIRoot.Instance.SetScreenShake (2f, null);
			}
			Debug.Log ("2020---MissionRoom----RepairLadderOver-----4");
			UIRoot.Instance.m_missionBlink.OnEndCall = () => {
				Debug.Log ("2020---MissionRoom----RepairLadderOver-----5");
				WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).gameObject.SetActive (true);
				WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).gameObject.SetActive (true);
				// Same priority as the day text. Chat 10074 leaves the door hidden and
				// unclickable, while 10018 or 10009 shows it and makes it clickable.
				if (GameDataManager.GetOpreationData ("AlAWorkshopStoveGetKey")) {
					Debug.Log ("2020---MissionRoom----RepairLadderOver-----6");
					Window_Chat.ChargeStartChat ("10074", () => {
						m_doorImage.Hide ();
						m_doorAnyChat.raycastTarget = false;
					}, true);
				} else if (GameDataManager.GetOpreationData ("WelrolioClinicGetBlade")) {
					Debug.Log ("2020---MissionRoom----RepairLadderOver-----7");
					Window_Chat.ChargeStartChat ("10018", () => {
						m_doorImage.Show ();
						m_doorAnyChat.raycastTarget = true;
					}, true);
				} else {
					Debug.Log ("2020---MissionRoom----RepairLadderOver-----8");
					Window_Chat.ChargeStartChat ("10009", () => {
						m_doorImage.Show ();
						m_doorAnyChat.raycastTarget = true;
					}, true);
				}
			};
		}

		public override void Btn_OnClickBack (string missionName)
		{ 
			// Only "MissionInlet" is handled, so any other name does nothing.
			if (missionName.Equals ("MissionInlet")) {
				// In the stove-key stage, leaving needs the workshop key. If the key is selected
				// in the bag, it is consumed and its flag saved, and chat 10088 runs before
				// leaving. Without it, message "533" is shown.
				if (GameDataManager.GetOpreationData ("AlAWorkshopStoveGetKey")) {
					if (GameDataManager.GetOpreationData ("AlRoomUseWorkshopKey")) {
						base.Btn_OnClickBack (missionName);
					} else if(m_Bag.IsSelect ("Welrolio_Workshop_Key")){
						m_Bag.DeleteItem ("Welrolio_Workshop_Key");
						GameDataManager.SaveOperationData ("AlRoomUseWorkshopKey");
						Window_Chat.ChargeStartChat ("10088", () => {
							base.Btn_OnClickBack (missionName);
						}, true);
					}else{
						UIRoot.Instance.ShowTop ("533");
					}
				} else if (!GameDataManager.GetOpreationData ("WelrolioClinicGetBlade") && !GameDataManager.GetOpreationData ("AlRoomLadderUp")) {
					Window_Chat.ChargeStartChatNoSave ("10062");
				} else if (!GameDataManager.GetWatchChat ("10009") && !GameDataManager.GetOpreationData ("WelrolioClinicGetBlade")) {
					UIRoot.Instance.ShowTop ("534");
				} else if (!GameDataManager.GetWatchChat ("10018") && GameDataManager.GetOpreationData ("WelrolioClinicGetBlade")) {
					UIRoot.Instance.ShowTop ("534");
				} else {
					base.Btn_OnClickBack (missionName);
				}
			}
		}

		public void OpenChair(){
			// Once both wood sticks are taken, message "535" is shown instead of the chair popup.
			if (GameDataManager.GetOpreationData ("AlRoomGetWoodstick1") && GameDataManager.GetOpreationData ("AlRoomGetWoodstick2")) {
				UIRoot.Instance.ShowTop ("535");
			} else {
				m_chairPop.Btn_Open ();
			}
		}
		public void OnClickChairComplete(){
			// Closes the chair popup only after both sticks have been collected.
			if (GameDataManager.GetOpreationData ("AlRoomGetWoodstick1") && GameDataManager.GetOpreationData ("AlRoomGetWoodstick2")) {
				m_chairPop.Btn_Close ();
			}
		}
		public void GashPoster(){
			DeleteBlade ();
			// The chat choice depends on whether chat 10024 was watched.
			if(GameDataManager.GetWatchChat("10024")){
				Window_Chat.ChargeStartChat ("10083", null, true);
			}else{
				Window_Chat.ChargeStartChat ("10082", null, true);
			}
			// The blade is also removed when "AlUpperUseBlade" is set. DeleteBlade already removes
			// it when "MissionRoomPaddlePoster" is set.
			if (GameDataManager.GetOpreationData ("AlUpperUseBlade")) {
				m_Bag.DeleteItem ("Welrolio_Clinic_blade");
			}
		}

		public void DeleteBlade(){
			if (GameDataManager.GetOpreationData ("MissionRoomPaddlePoster")) {
				m_Bag.DeleteItem ("Welrolio_Clinic_blade");
			}
		}
	}
}
