/*
 * Ordered-press lock: each trigger click appends its index to an input string. The start button
 * opens the lock only if that string equals m_Key, and otherwise clears it for a new attempt.
 */
namespace Welrolio
{
    public class LockSequenceBase : LockBase
    {
        private string m_MyKey;
        public string m_Key;

        public override void Open()
        {
            m_MyKey = string.Empty;
            base.Open();
        }

        protected override void OpenInit()
        {
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayEffect(m_touchSoundName);
            // Clicks 1, 3, 2 build "132"; an index above 9 adds two digits.
            m_MyKey = string.Concat(m_MyKey, index);
        }

        public void Btn_StartClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (m_Key.Equals(m_MyKey))
            {
                LockOpen();

                if (m_CompleteClose)
                {
                    Close();
                }
            }
            else
            {
                m_MyKey = string.Empty;
            }
        }
    }
}
