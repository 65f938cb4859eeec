namespace Welrolio
{
    public class AlInletPool : BagPopBase
    {
        public void OnClickPool()
        {
            Window_Bag m_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            if (m_bag.IsSelect("Welrolio_Clinic_Humanmodel_head"))
            {
                m_bag.UseItem();
                m_bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_head"));

                GameDataManager.SaveOperationData("AlGetHumanmodelHead");
            }
            else if (m_bag.IsSelect("Welrolio_Clinic_Humanmodel_lefthand"))
            {
                m_bag.UseItem();
                m_bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_lefthand"));

                GameDataManager.SaveOperationData("AlGetHumanmodelLefthand");
            }
            else if (m_bag.IsSelect("Welrolio_Clinic_Humanmodel_righthand"))
            {
                m_bag.UseItem();
                m_bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_righthand"));

                GameDataManager.SaveOperationData("AlGetHumanmodelRighthand");
            }
        }
    }
}
