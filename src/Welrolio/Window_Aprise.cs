/*
 * Shows a rating prompt whose close always shuts Window_Chat and returns the game to its start via
 * GameManager. Init sizes the mask to the full screen, sets the button and content texts and hides
 * the black overlay. Btn_Aprise opens the URL in AppConst.LikeUrl before closing.
 */
using UnityEngine;
using DataBase;
using UnityEngine.UI;

namespace Welrolio
{
    public class Window_Aprise : WindowBase
    {
        public Text m_ContentText;
        public Text m_ApriseText;
        public Text m_CancelText;
        public RectTransform m_MaskTrans;

        public Window_Aprise()
        {
        }

        public override void Init(WindowName Name)
        {
            base.Init(Name);


            // The mask covers the whole screen size held by UIRoot so input behind the prompt is
            // blocked.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
            
            m_ApriseText.SetText(TextID.BtnAppraise);
            m_CancelText.SetText(TextID.BtnCancel);

            m_ContentText.text = LanguageManager.Instance.GetText("2049");

            UIRoot.Instance.HideBlack(true, null);
        }

        public override void Close()
        {
            base.Close();
            WindowManager.Instance.CloseWindow(WindowName.Window_Chat, false);
            GameManager.Instance.BackToStart();
        }

        public void Btn_Aprise()
        {           
            Application.OpenURL(AppConst.LikeUrl);
            Close();
        }
    }
}
