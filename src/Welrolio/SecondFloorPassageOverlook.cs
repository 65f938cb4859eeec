/*
 * Overlook pop-up that places a woodchip image at a saved position on Open and throws it to a new
 * random spot on TouchButton. The landing spot is saved under the pop-up's name before the jump
 * starts, so reopening shows the chip where it landed. One second after a throw, a chat starts if
 * all four woodchip operation flags are set.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welrolio
{
    public class SecondFloorPassageOverlook : BagPopBase
    {
        public string m_useItemName;

        public Image m_woodchipImage;

        public override void Open()
        {
            base.Open();
            int x = GameDataManager.GetMissionData(m_OpenPopName + "x", 0);
            // The defaults (0, -220) apply when nothing has been saved for this pop-up.
            int y = GameDataManager.GetMissionData(m_OpenPopName + "y", -220);

            m_woodchipImage.rectTransform.anchoredPosition = new Vector2(x, y);

            // The chip is shown, at the thrown scale, only once the item's operation flag is set.
            if (GameDataManager.GetOpreationData(m_useItemName))
            {
                m_woodchipImage.rectTransform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                m_woodchipImage.Visiable();
            }
        }

        public void TouchButton()
        {
            // The integer Random.Range excludes its upper bound, so x falls in -100 to 87 and y in
            // 0 to 99.
            int x = UnityEngine.Random.Range(0, 188) - 100;
            int y = UnityEngine.Random.Range(0, 100);

            GameDataManager.SaveMissionData(m_OpenPopName + "x", x.ToString());
            GameDataManager.SaveMissionData(m_OpenPopName + "y", y.ToString());
            // One jump of power 100 over 2 seconds, while the chip shrinks to 0.3 scale over the
            // same time.
            m_woodchipImage.rectTransform.DOLocalJump(new Vector3(x, y, 0), 100, 1, 2);
            m_woodchipImage.rectTransform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 2f);

            CoroutineManager.Instance.DelayStart(1, () =>
             {
                 if (GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipround") && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipSquare") && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipTriangle") && GameDataManager.GetOpreationData("AlPrisonroomUseWoodchipStars"))
                 {
                     Window_Chat.ChargeStartChat("10169");
                 }
             });
        }
    }
}
