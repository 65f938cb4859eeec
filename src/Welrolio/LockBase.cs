/*
 * Runs a one-time puzzle popup whose solved state is kept as a saved operation flag named
 * m_OpreationName. Init reads that flag and either applies the solved look at once (OpenInit) or
 * wires each trigger button to Btn_TriggerClick (CloseInit), then hands on to the base popup.
 * Subclasses decide when the puzzle is solved and call LockOpen. LockOpen saves the flags, updates
 * the bag, animates the same element lists OpenInit sets instantly, and hides the skip and reset
 * controls. m_LockOpened is set by both paths and keeps Open from offering the reset button once
 * the lock is solved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

namespace Welrolio
{	
	public abstract class LockBase : BagPopBase
	{
		/// <summary>
		/// 打开动作名称
		/// </summary>
		public string m_OpreationName;
		/// <summary>
		/// 完成动作
		/// </summary>
		public string[] m_OpreationCompleteName;
		/// <summary>
		/// 完成后关闭窗口
		/// </summary>
		public bool m_CompleteClose;
		/// <summary>
		/// 删除的道具名称
		/// </summary>
		public string[] m_DeleteItemNames;
		/// <summary>
		/// 触发
		/// </summary>
		public Image[] m_Triggers;
		/// <summary>
		/// 开启隐藏
		/// </summary>
		public Image[] m_HideImages;
		/// <summary>
		/// 开启隐藏触发
		/// </summary>
		public Image[] m_RayCastFalseImages;
		/// <summary>
		/// 开启显示
		/// </summary>
		public Image[] m_ShowImages;
		/// <summary>
		/// 开启显示触发
		/// </summary>
		public Image[] m_RayCastTrueImages;
		/// <summary>
		/// 开启隐藏(保留RayCast属性)
		/// </summary>
		public Image[]  m_InVisiableImages;
		/// <summary>
		/// 开启显示(保留RayCast属性)
		/// </summary>
		public Image[]  m_VisiableImages;
		/// <summary>
		/// 开启半透明
		/// </summary>
		public Image[]  m_TranslucentImages;
		/// <summary>
		/// 开启时显示的文本
		/// </summary>
		public Text[] m_showTexts;
		/// <summary>
		/// 开启时隐藏的文本
		/// </summary>
		public Text[] m_hideTexts;

		internal bool m_LockOpened;

		/// <summary>
		/// 隐藏的物体
		/// </summary>
		public GameObject[] m_hideObject;
		/// <summary>
		/// 显示的物体
		/// </summary>
		public GameObject[] m_showObject;

		public SoundName m_soundName;
		public SoundName m_touchSoundName = SoundName.button;

		/// <summary>
		/// 挂载的道具名称
		/// </summary>
		public string[] m_GetItemName;

		public string m_finishTextId;

		public string m_DramaTextId;

		//初始化
		public override void Init(params string[] itemName)
		{
			// OpenInit or CloseInit runs before base.Init, so subclass overrides of them run ahead
			// of whatever the base popup's Init does.
			if (GameDataManager.GetOpreationData(m_OpreationName))
			{
				OpenInit();
			}
			else
			{
				CloseInit();
			}			
			base.Init(itemName);
		}
        //开启后的初始化
		protected virtual void OpenInit()
		{
			// Sets the final look without tweens: triggers stop taking clicks, and every list
			// LockOpen changes gets its immediate counterpart (InVisiable, Visiable, Shadow)
			// instead of the animated Hide, Show and ShowTranslucent calls.
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_Triggers[i].raycastTarget = false;
			}

			for (int i = 0; i < m_HideImages.Length; i++)
			{
				m_HideImages[i].InVisiable();
			}
			for (int i = 0; i < m_ShowImages.Length; i++)
			{
				m_ShowImages[i].Visiable();
			}
			for (int i = 0; i < m_showTexts.Length; i++)
			{
				m_showTexts[i].Visiable();
			}
			for (int i = 0; i < m_hideTexts.Length; i++)
			{
				m_hideTexts[i].InVisiable();
			}
			for (int i = 0; i < m_TranslucentImages.Length; i++)
			{
				m_TranslucentImages[i].Shadow(0.5f);
			}
			for (int i = 0; i < m_VisiableImages.Length; i++)
			{
				m_VisiableImages[i].Visiable();
			}
			for (int i = 0; i < m_InVisiableImages.Length; i++)
			{
				m_InVisiableImages[i].InVisiable();
			}
			for (int i = 0; i < m_RayCastTrueImages.Length; i++)
			{
				m_RayCastTrueImages[i].raycastTarget = true;
			}
			for (int i = 0; i < m_RayCastFalseImages.Length; i++)
			{
				m_RayCastFalseImages[i].raycastTarget = false;
			}
			for (int i = 0; i < m_hideObject.Length; i++)
			{
				m_hideObject[i].SetActive(false);
			}
			for (int i = 0; i < m_showObject.Length; i++)
			{
				m_showObject[i].SetActive(true);
			}
			// Read by Open to decide whether the reset button appears.
			m_LockOpened = true;
		}
        //关闭的时候的初始化
		protected virtual void CloseInit()
		{
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				// Copying i into j gives each listener its own index; a lambda capturing the
				// for-loop variable i would see its final value, m_Triggers.Length, on every
				// click.
				int j = i;
				m_Triggers[i].GetComponent<Button>().onClick.AddListener(delegate()
				{
					Btn_TriggerClick(j);
				});
			}
		}

		/// <summary>
		/// 改变正确颜色
		/// </summary>
		protected virtual void LockOpenInit()
		{
			// Each trigger button gets a copied colour block with disabledColor set to white
			// before it is disabled, so the disabled state does not tint it; fadeDuration is not
			// copied and stays 0 because the new ColorBlock starts zeroed.
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				Button btn = m_Triggers[i].GetComponent<Button>();
				if (btn)
				{
					ColorBlock colorBlock = new ColorBlock();
					colorBlock.normalColor = btn.colors.normalColor;
					colorBlock.highlightedColor = btn.colors.highlightedColor;
					colorBlock.pressedColor = btn.colors.pressedColor;
					colorBlock.disabledColor = Color.white;
					colorBlock.colorMultiplier = btn.colors.colorMultiplier;
					btn.colors = colorBlock;
				}
				m_Triggers[i].GetComponent<Button>().interactable = false;
			}
		}

		/// <summary>
		/// 重置方法
		/// </summary>
		public virtual void LockReset()
		{
		}
		//未开启时显示重置按钮
		public override void Open()
		{
			base.Open();
			if (!m_LockOpened)
			{
				// The reset button calls this object's LockReset, which subclasses override to
				// restore their puzzle state.
				UIRoot.Instance.ShowResetBtn(LockReset);
			}
		}

		public override void Close()
		{
			// The reset button is removed before the popup closes, so it does not outlive this
			// lock.
			UIRoot.Instance.HideReset();
			base.Close();
		}
        //打开
		public virtual void LockOpen()
		{
			// Only enum values ordered after SoundName.nullbgm are played.
			if (m_soundName > SoundName.nullbgm)
			{
				SoundManager.Instance.PlayEffect(m_soundName);
			}
			// Saving this flag first makes the next Init take the OpenInit path; each completion
			// name is saved as an extra flag alongside it.
			GameDataManager.SaveOperationData(m_OpreationName);

			for (int i = 0; i < m_OpreationCompleteName.Length; i++)
			{
				GameDataManager.SaveOperationData(m_OpreationCompleteName[i]);
			}

			LockOpenInit();

			// Items named in m_DeleteItemNames are removed first, then each m_GetItemName entry is
			// looked up with GetItemInfo and added to the bag.
			Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

			for (int i = 0; i < m_DeleteItemNames.Length; i++)
			{
				bag.DeleteItem(m_DeleteItemNames[i]);
			}
			for (int i = 0; i < m_GetItemName.Length; i++)
			{
				bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]), true, true);
			}

			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_Triggers[i].raycastTarget = false;
			}
			for (int i = 0; i < m_HideImages.Length; i++)
			{
				m_HideImages[i].Hide();
			}
			for (int i = 0; i < m_ShowImages.Length; i++)
			{
				m_ShowImages[i].Show();
			}
			for (int i = 0; i < m_showTexts.Length; i++)
			{
				m_showTexts[i].Show(1);
			}
			for (int i = 0; i < m_hideTexts.Length; i++)
			{
				m_hideTexts[i].Hide(1);
			}
			for (int i = 0; i < m_TranslucentImages.Length; i++)
			{
				m_TranslucentImages[i].ShowTranslucent(0.5f);
			}
			for (int i = 0; i < m_hideObject.Length; i++)
			{
				m_hideObject[i].SetActive(false);
			}
			for (int i = 0; i < m_showObject.Length; i++)
			{
				m_showObject[i].SetActive(true);
			}
			for (int i = 0; i < m_VisiableImages.Length; i++)
			{
				m_VisiableImages[i].Visiable();
			}
			for (int i = 0; i < m_InVisiableImages.Length; i++)
			{
				m_InVisiableImages[i].InVisiable();
			}
			for (int i = 0; i < m_RayCastTrueImages.Length; i++)
			{
				m_RayCastTrueImages[i].raycastTarget = true;
			}
			for (int i = 0; i < m_RayCastFalseImages.Length; i++)
			{
				m_RayCastFalseImages[i].raycastTarget = false;
			}
			m_LockOpened = true;

			// The finish text and the drama chat each run only when their id is non-empty.
			if (!string.IsNullOrEmpty(m_finishTextId))
			{
				UIRoot.Instance.ShowTop(m_finishTextId);
			}
			if (!string.IsNullOrEmpty(m_DramaTextId))
			{
				Window_Chat.ChargeStartChat(m_DramaTextId, null, true);
			}

			// The popup is closed through MissionManager after a CoroutineManager delay of 1, so
			// the opening animations can start first.
			if (m_CompleteClose)
			{
				CoroutineManager.Instance.DelayStart(1, () => {
					MissionManager.Instance.ClosePop();
				});
			}

			// Skip and reset are hidden on both Window_Common and UIRoot.
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();
			UIRoot.Instance.HideSkipBtn();
			UIRoot.Instance.HideReset();

			UIRoot.Instance.m_fingerHint.BeginFingerTime();
		}
        //触发按钮点击事件
		public virtual void Btn_TriggerClick(int index)
		{
		}

		/// <summary>
		/// Ends interaction (triggers stop taking clicks, skip and reset hidden) without saving
		/// flags, changing the bag or setting m_LockOpened.
		/// </summary>
		public void LockOver()
		{
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_Triggers[i].raycastTarget = false;
			}
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();
			UIRoot.Instance.HideSkipBtn();
			UIRoot.Instance.HideReset();
		}
	}
}
