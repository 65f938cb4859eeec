/*
 * Plays a flip-book animation on the Image by swapping sprites in a coroutine every m_PlaySpd
 * seconds. An optional delay comes first, and the Image stays hidden during it. Forward mode runs
 * through the list in order, and PingPong bounces between its ends. Either mode stops after
 * m_RepeatTime passes, or never when that value is negative. When playback finishes, End disables,
 * destroys or shows the object according to m_EndType.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class PlayFrameBySprites : MonoBehaviour
    {
        private Image m_MyImage;
        public Sprite[] m_SpriteList;
        [Range(0,1)]
        public float m_PlaySpd;
        public bool m_PlayOnEnable = true;
        public int m_RepeatTime = -1;
        public PlayFrameType m_PlayType;
        public PlayFrameEndType m_EndType;
        public float m_Delay;
        private void OnEnable()
        {
            if (m_PlayOnEnable)
            {
                Play();
            }
        }
        public void Play()
        {
            if (m_MyImage == null)
                m_MyImage = GetComponent<Image>();
            // Started by name so that Stop can halt it with StopCoroutine under the same name.
            StartCoroutine("AnimStart");
        }
        public void Stop()
        {
            StopCoroutine("AnimStart");
        }
        public void Show()
        {
            m_MyImage.Show();
        }

        private void End()
        {
            switch (m_EndType)
            {
                case PlayFrameEndType.Disable:
                    gameObject.SetActive(false);
                    break;
                case PlayFrameEndType.Destroy:
                    Destroy(gameObject);
                    break;
                case PlayFrameEndType.Show:
                    m_MyImage.Show();
                    break;
            }
        }
        IEnumerator AnimStart()
        {
            if (m_Delay > 0)
            {
                m_MyImage.enabled = false;
                yield return new WaitForSeconds(m_Delay);
                m_MyImage.enabled = true;
            }
            switch (m_PlayType)
            {
                case PlayFrameType.Forward:
                    // Counts down from m_RepeatTime to zero: 3 gives three passes, 0 gives none,
                    // and a negative value never reaches zero, so it loops forever and never
                    // reaches End.
                    for (int time = m_RepeatTime; time != 0; time--)
                    {
                        for (int i = 0; i < m_SpriteList.Length; i++)
                        {
                            m_MyImage.sprite = m_SpriteList[i];
                            yield return new WaitForSeconds(m_PlaySpd);
                        }
                    }
                    End();
                    break;
                case PlayFrameType.PingPong:
                    int direction = 1;
                    int timesLeft = m_RepeatTime;
                    for (int i = 0; timesLeft != 0;)
                    {
                        m_MyImage.sprite = m_SpriteList[i];
                        i += direction;
                        if (i > m_SpriteList.Length - 1 || i < 0)
                        {
                            direction = -direction;
                            // Example with 4 sprites: after index 3 is shown, i becomes 4,
                            // direction turns to -1 and i becomes 2, so the end frame is not shown
                            // twice; at the low end -1 becomes 1.
                            i = Mathf.Clamp(i + 2 * direction, 0, m_SpriteList.Length - 1);
                            // Each bounce at an end counts as one pass.
                            --timesLeft;
                        }
                        yield return new WaitForSeconds(m_PlaySpd);

                    }
                    End();
                    break;
                default:
                    End();
                    break;
            }
        }
    }
}
