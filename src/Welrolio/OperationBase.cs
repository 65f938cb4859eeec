/*
 * Runs a scene interaction whose done state is saved by name and read back through m_Value, where
 * 1 means done. Init restores a saved completion by calling Complete(1), which sets the end state
 * at once. CompleteTween is the live path: it also plays a sound, shows and hides texts, starts
 * the end chat, fires the callback and clears another operation's saved value. FlipTween undoes
 * the image, raycast and GameObject changes. Subclasses check the bag, move items, and then call
 * CompleteTween and write m_Value.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welrolio
{
    /// <summary>
    /// 操作基类
    /// </summary>
    public class OperationBase : MonoBehaviour
    {
        /// <summary>
        /// 操作名
        /// </summary>
        [Tooltip("参数名称")]
        public string m_OperationName;

        /// <summary>
        /// The m_Value setter also writes the same value under this key, so two saved operations
        /// change together; leaving it empty skips the second write.
        /// </summary>
        public string m_SaveOtherOperationName;

        public string m_DeleteOperationName;

        public string m_lastOperationName;
        
        /// <summary>
        /// Subclasses ignore a tap unless this item is selected in the bag; leaving it empty means
        /// no item is needed.
        /// </summary>
        public string m_NeedSelectItemName;

        public string m_FailedTopTextId;
        
        public string m_FailedChatId;

        public string m_assignFailedTopId;

        public string m_assignFailedSelectItemName;
        
        /// <summary>
        /// Subclasses add these items to the bag on success, and OperationGetSet takes them back
        /// when it flips.
        /// </summary>
        public string[] m_GetItemNames;

        public string[] m_DeleteItemNames;

        /// <summary>
        /// CompleteTween calls Hide on these, Complete calls InVisiable, and FlipTween calls Show.
        /// </summary>
        public Image[] m_HideImages;

        public Image[] m_RayCastFalseImages;

        /// <summary>
        /// Each GameObject is activated before Show or Visiable, so images that start inactive can
        /// still appear; FlipTween hides them but leaves them active.
        /// </summary>
        public Image[] m_ShowImages;

        public Image[] m_RayCastTrueImages;

        public Image[] m_InVisiableImages;

        public Image[] m_VisiableImages;

        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;

        /// <summary>
        /// Only CompleteTween starts this chat, so a completion restored through Init does not
        /// replay it.
        /// </summary>
        [Tooltip("完成后对话")]
        public string m_EndChat;

        /// <summary>
        /// Fired when the end chat closes, not when the operation completes.
        /// </summary>
        public EventTrigger m_EndChatCompleteCall;

        /// <summary>
        /// CompleteTween fires this at once, without waiting for the end chat; Complete fires it
        /// only when its type is 0.
        /// </summary>
        [Tooltip("完成后回调")]
        public EventTrigger m_CompleteCall;

        /// <summary>
        /// 显示文本
        /// </summary>
        public Text[] m_ShowText;
        public Text[] m_HideText;

        public SoundName m_beginSound;

        /// <summary>
        /// Saved state keyed by m_OperationName. Subclasses write 1 on success and OperationGetSet
        /// writes 0 on undo; the setter stores the number as a string.
        /// </summary>
        public int m_Value
        {
            get
            {
                return GameDataManager.GetMissionData(m_OperationName, 0);
            }
            set
            {
                GameDataManager.SaveMissionData(m_OperationName, value.ToString());
                if (!string.IsNullOrEmpty(m_SaveOtherOperationName))
                {
                    GameDataManager.SaveMissionData(m_SaveOtherOperationName, value.ToString());
                }
            }
        }

        public virtual void Init()
        {
            // Type 1 sets the end state but skips m_CompleteCall, so reloading a finished
            // operation does not run its callback again; any other saved value leaves the scene as
            // built.
            if (m_Value == 1)
            {
                Complete(1);
            }
        }
        
        public virtual void CompleteTween()
        {
            if (m_beginSound > SoundName.nullbgm)
            {
                SoundManager.Instance.PlayEffect(m_beginSound);
            }
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Hide();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].gameObject.SetActive(true);
                m_ShowImages[i].Show();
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
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }
            for (int i = 0; i < m_ShowText.Length; i++)
            {
                m_ShowText[i].Show();
            }
            for (int i = 0; i < m_HideText.Length; i++)
            {
                m_HideText[i].Hide();
            }
            if (!m_EndChat.IsNull())
            {
                Window_Chat.ChargeStartChat(m_EndChat, () =>
                {
                    if (m_EndChatCompleteCall != null && m_EndChatCompleteCall.m_CallBackEvent != null)
                    {
                        m_EndChatCompleteCall.m_CallBackEvent.Invoke();
                    }
                });
            }
            if (m_CompleteCall != null && m_CompleteCall.m_CallBackEvent != null)
            {
                m_CompleteCall.m_CallBackEvent.Invoke();
            }
            // Writing 0 means that other operation's Init will not restore it as completed on the
            // next load.
            if (!string.IsNullOrEmpty(m_DeleteOperationName))
            {
                GameDataManager.SaveMissionData(m_DeleteOperationName, "0");
            }
        }

        /// <summary>
        /// Gives the same end state as CompleteTween, using InVisiable and Visiable instead of Hide
        /// and Show, with no sound, text, chat or reset of m_DeleteOperationName.
        /// </summary>
        public virtual void Complete(int type = 0)
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].InVisiable();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].gameObject.SetActive(true);
                m_ShowImages[i].Visiable();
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
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }
            if (type == 0 && m_CompleteCall != null && m_CompleteCall.m_CallBackEvent != null)
            {
                m_CompleteCall.m_CallBackEvent.Invoke();
            }
        }
        
        /// <summary>
        /// Reverses only the image, raycast and GameObject changes; texts, chat, callbacks and
        /// saved values stay as they are, so callers reset m_Value themselves.
        /// </summary>
        public virtual void FlipTween()
        {
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Show();
            }
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Hide();
            }
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].InVisiable();
            }
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].Visiable();
            }
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = false;
            }
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = true;
            }
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                m_ObjActiveTrue[i].SetActive(false);
            }
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                m_ObjActiveFalse[i].SetActive(true);
            }
        }

        
    }

    [Serializable]
    public class ChapterOperationDatas
    {
        public OperationBase[] m_ChapterOperationDatas;

    }

    [Serializable]
    public class TransformRotate
    {
        public Image m_RotateImages;
        public Vector3 m_Rotate;
    }

    /// <summary>
    /// Wraps a UnityEvent so listeners can be set in the inspector; the event is created when it is
    /// declared.
    /// </summary>
    [Serializable]
    public class EventTrigger
    {
        [Serializable]
        public class CallBackEvent : UnityEvent
        {
        }
        [SerializeField]
        public CallBackEvent m_CallBackEvent = new CallBackEvent();
    }
}
