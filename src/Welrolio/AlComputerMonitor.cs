/*
 * Runs the monitor-holding minigame in rounds. Round k lights m_randNumber[k] distinct, randomly
 * chosen monitors, and each must be held until its ring fills before its own timer expires. Items
 * report back through onClickPressOver and onClickTimeOver. Clearing every lit monitor starts the
 * next round, and clearing the last round saves the result and closes all pops after a chat. Any
 * timeout flashes a red alarm and restarts from round 0, and a skip button reaches the same ending
 * as a win.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class AlComputerMonitor : BagPopBase
    {

        /// <summary>
        /// Monitors lit per round, used in order. No entry may exceed m_monitorItems.Length,
        /// because that many distinct indexes are drawn.
        /// </summary>
        public int[] m_randNumber;//随机数
        public AlComputerMonitorItem[] m_monitorItems;

        /// <summary>
        /// Current round, used as the index into m_randNumber.
        /// </summary>
        int m_randIndex = 0;//数组下标
        int m_maxMonitorNumber;
        /// <summary>
        /// Monitors completed in the current round, counted against m_maxMonitorNumber.
        /// </summary>
        int m_currMonitorNumber = 0;

        public Image m_redImage;
        public Image m_blackImage;
        Sequence m_alarmSeq;//红色警报

        //开启弹窗
        public override void Open()
        {
            base.Open();
            RandMonitor();
            Skip();
            SoundManager.Instance.PlayBGM(SoundName.monitoring);
        }

        public override void Close()
        {

            // Stops every item timer so no pending timeout can fire after the popup closes, and the
            // red alarm, whose end would start the chat and arm the timers again.
            for (int i = 0; i < m_monitorItems.Length; i++)
            {
                m_monitorItems[i].StopTime();
            }
            m_alarmSeq.Kill();
            m_redImage.SetActive(false);
            base.Close();
            UIRoot.Instance.HideSkipBtn();
            SoundManager.Instance.PlayBGM(SoundName.gameBg);

        }
        /// <summary>
        /// 监控
        /// </summary>
        void RandMonitor()
        {
            // Resets the count so a failed or finished round's progress never carries over.
            m_currMonitorNumber = 0;
            m_maxMonitorNumber = m_randNumber[m_randIndex];
            int[] indexNumber = GetRandomSequence(m_monitorItems.Length, m_maxMonitorNumber);
            Debug.Log("indexNumber .zlength" + indexNumber.Length);
            for (int i = 0; i < indexNumber.Length; i++)
            {
                Debug.Log("i = " + indexNumber[i]);
                // Only these items are armed; the others ignore presses because their m_isStarTime
                // stays false.
                m_monitorItems[indexNumber[i]].StarTime();
            }

        }


        //生成随机点集合   total：最大整数    n：得到的随机数个数， 0=<返回<=total
        public int[] GetRandomSequence(int total, int n)
        {
            // Partial shuffle: it picks from seq[0..last_num], moves the last candidate into the
            // picked slot and shrinks the range, so the n results are distinct values from 0 to
            // total-1. For example, with total = 4 and n = 2, seq is 0,1,2,3; a draw of 1 returns
            // 1 and leaves 0,3,2, then a draw of 2 returns 2. If n exceeds total, it reads past
            // the array.
            int[] seq = new int[total];
            int[] rtn = new int[n];
            int i;
            for (i = 0; i < total; i++)
            {
                seq[i] = i;
            }

            int last_num = total - 1;//开始交换位置
            for (int j = 0; j < n; j++)    //依次得到n个随机数，并与末尾交换，缩小随机取值范围
            {
                // The integer Range excludes its maximum, so the +1 makes last_num a possible
                // pick.
                int rand_step = UnityEngine.Random.Range(0, last_num + 1);   //取得随机数，这样保证每次交换不一样的元素，

                rtn[j] = seq[rand_step];
                seq[rand_step] = seq[last_num];//最後一位和随机生成的对换

                last_num--;
            }

            return rtn;
        }

        /// <summary>
        /// 完成一个对时
        /// </summary>
        public void onClickPressOver()
        {
            // Each item raises this only once per arming, because it calls StopTime before
            // invoking.
            m_currMonitorNumber++;
            if (m_currMonitorNumber >= m_maxMonitorNumber)
            {
                m_randIndex++;

                // Every round is cleared.
                if (m_randIndex >= m_randNumber.Length)
                {
                    Debug.Log("游戏结束");
                    GameDataManager.SaveOperationData("AlComputerMonitor");
                    // Fades the black cover in while the closing chat plays.
                    m_blackImage.Show();
                    Window_Chat.ChargeStartChat("10157", () =>
                    {
                        MissionManager.Instance.CloseAllPop();
                    });
                    //关闭监控
                    //推进剧情

                }
                else
                {
                    RandMonitor();
                }

            }
        }


        /// <summary>
        /// 监控的超时
        /// </summary>
        public void onClickTimeOver()
        {
            StartAgain();
            Debug.Log("onClickTimeOver");
        }


        void Skip()
        {

            // Mirrors the last-round win path, but first stops every timer, because a round may
            // still be running.
            UIRoot.Instance.ShowSkipBtn(3, () =>
                {
                    for (int i = 0; i < m_monitorItems.Length; i++)
                    {
                        m_monitorItems[i].StopTime();
                    }
                    GameDataManager.SaveOperationData("AlComputerMonitor");
                    m_blackImage.Show();
                    Window_Chat.ChargeStartChat("10157", () =>
                    {
                        MissionManager.Instance.CloseAllPop();
                    });
                });
        }


        void StartAgain()
        {
            // Stops all timers first so other monitors cannot time out during the alarm and start
            // StartAgain again.
            for (int i = 0; i < m_monitorItems.Length; i++)
            {
                m_monitorItems[i].StopTime();
            }
            // Play starts again from round 0, also when the popup is closed during the alarm.
            m_randIndex = 0;
            //播放红色警报界面3次。//重置
            Sequence seq = m_alarmSeq = DOTween.Sequence();

            seq.AppendCallback(delegate ()
            {
                m_redImage.SetActive(true);

            });
            seq.AppendInterval(0.3f);
            seq.AppendCallback(delegate ()
            {
                m_redImage.SetActive(false);

            });
            seq.AppendInterval(0.3f);

            // Three loops of 0.3 s red and 0.3 s off take 1.8 s. After the chat, play restarts
            // from round 0; once the chat was watched, it restarts at once.
            seq.SetLoops(3).OnComplete(delegate () {

                System.Action restart = () =>
                {
                    m_randIndex = 0;
                    RandMonitor();
                };
                if (!Window_Chat.ChargeStartChat("10156", restart))
                {
                    restart();
                }

            });

        }
    }
}
