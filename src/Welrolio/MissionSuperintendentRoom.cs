/*
 * Warden's room mission. Opening it plays an entry chat, and if the operation flag "AlGameOver" is
 * already saved, it also switches to the escape BGM and opens MissionSucceed after a second chat.
 * The safe-box button forwards to m_safeBox.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Welrolio
{
    /// <summary>
    ///区长室
    /// </summary>
    public class MissionSuperintendentRoom : MissionBase
    {
        public SuperintendentRoomSafeBox m_safeBox;


        public override void Init(MissionName Name)
        {
            base.Init(Name);

        }

        public override void Open()
        {
            base.Open();
            // The entry chat has no completion callback, so the flag check runs without waiting
            // for it.
            Window_Chat.ChargeStartChat("10175", null, true);
            //如果电脑监控通过 切换BGM
            if (GameDataManager.GetOpreationData("AlGameOver"))
            {
                // The BGM changes before the chat starts.
                SoundManager.Instance.PlayBGM(SoundName.gamePrisonBreakBg);
                Window_Chat.ChargeStartChat("10196", () =>
                {
                    // MissionSucceed opens only after chat 10196 closes.
                    MissionManager.Instance.OpenMission(MissionName.MissionSucceed);
                    //跳转任务成功
                });

            }

        }

        public void OnClickSafeBox()
        {
            m_safeBox.Btn_Open();
        }
        public void OnClickComputer()
        {
        }
    }
}
