/*
 * Simulates heating a thermometer in a vacuum cup. Using the thermometer from the bag on the cup
 * lowers it in and starts a reading at 30.0, which Update raises while it stays in. The first
 * click on the thermometer lifts it and freezes the reading. A second click returns it to the bag
 * and saves the reading under "WelrolioClinicThermometer", which MissionClinic.OnClickDoctor later
 * grades. Clicking the cup while the thermometer is still in it lowers it again and resumes
 * heating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Welrolio
{
    public class AlClinicVacuumCup : BagPopBase
    {
        public Image m_thermometerImage;
        public Image m_thermometerImage2;
        public Text m_thermometerText;
        bool m_putIn;
        public Window_Bag m_bag;
        /// <summary>
        /// Current reading in degrees, kept between 30 and 60 by PutInThermometer and Update.
        /// </summary>
        private float m_temperature = 30f;
        public override void Open()
        {
            base.Open();

            m_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        private bool m_cupInThermometer;
        private int m_counter = 0;
        /// <summary>
        /// Counts frames, not time: every third frame adds 0.1. At 60 frames per second the reading
        /// climbs 2 degrees a second and reaches the 60 cap from 30 after 900 frames.
        /// </summary>
        private void Update()
        {
            if (m_putIn)
            {
                m_counter++;
                if (m_counter % 3 == 0)
                {
                    m_temperature += 0.1f;
                    if (m_temperature > 60f)
                    {
                        m_temperature = 60f;
                    }
                    // Shown with one decimal, the same format that is saved when the thermometer
                    // is removed.
                    m_thermometerText.text = m_temperature.ToString("f1");
                }
            }
         
        }
        public void OnClickVacuumCup()
        {
            Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------1");
            if (m_cupInThermometer)
            {
                Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------6");
                m_thermometerImage.rectTransform.DOComplete();
                m_thermometerImage.rectTransform.DOLocalMoveY(10, 1f);
                Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------7");
                m_putIn = true;
            }
            else
            {
                Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------2");
                // The selected bag item must be the thermometer; otherwise chat "10076" plays and
                // nothing changes.
                if (WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(ItemName.Welrolio_Clinic_Thermometer))
                {
                    Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------3");
                    WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem(true);
                    PutInThermometer(true);
                    Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------4");
                    GameDataManager.SaveOperationData(OperationName.AlClinicPutInThermometer);
                }
                else
                {
                    Debug.Log("2020---Welrolio----AlClinicVacuumCup--OnClickVacuumCup------5");
                    Window_Chat.ChargeStartChatNoSave("10076");
                }
            }
            
        }
        private void PutInThermometer(bool isAnimation)
        {
            // Every insertion starts a fresh reading at 30.0.
            m_temperature = 30f;
            m_thermometerText.text = m_temperature.ToString("f1");
            m_putIn = true;
            // The animated path fades in the image and text; the other path makes them visible at
            // once.
            if (isAnimation)
            {
                m_thermometerImage2.Show();
                m_thermometerText.Show(1);
            }
            else
            {
                m_thermometerImage2.Visiable();
                m_thermometerText.Visiable();
            }
            m_thermometerImage.raycastTarget = true;
            m_cupInThermometer = true;
            // Finishing the running tween first stops an earlier lift from fighting this descent.
            m_thermometerImage.rectTransform.DOComplete();
            m_thermometerImage.rectTransform.DOLocalMoveY(10, 1f);
            m_putIn = true;
        }
        public void OnClickUpThermometer()
        {
            if (m_putIn)
            {
                m_thermometerImage.rectTransform.DOComplete();
                // Lifting stops the heating but keeps the value, so the reading holds where the
                // player stopped it.
                m_thermometerImage.rectTransform.DOLocalMoveY(84, 1f);
                m_putIn = !m_putIn;
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo(ItemName.Welrolio_Clinic_Thermometer));
                // The saved string is rounded to one decimal, and that rounded value is what
                // MissionClinic compares.
                GameDataManager.SaveMissionData("WelrolioClinicThermometer", m_temperature.ToString("f1"));
                // Example: a reading of 38.0 is in range and records the right-reading operation.
                // A reading of 40.1 or above, or 36.4 or below, does not.
                if (m_temperature > 36.49f && m_temperature < 40.1f)
                {
                    GameDataManager.SaveOperationData(OperationName.AlClinicGetRightThermometer);
                }

                m_thermometerImage.raycastTarget = false;
                m_thermometerImage2.Hide();
                m_thermometerText.Hide(1);
                m_cupInThermometer = false;
                
            }
        }
    }
}
