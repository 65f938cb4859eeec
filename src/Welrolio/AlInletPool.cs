/*
 * Clicking the pool trades whichever of three human-model parts is selected in the bag for its
 * blood-marked counterpart. The selected item is consumed, the matching item is looked up and
 * added, and a flag for that part is saved. Only the first matching branch runs, and if none is
 * selected nothing happens.
 */
namespace Welrolio
{
    public class AlInletPool : BagPopBase
    {
        public void OnClickPool()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            if (bag.IsSelect("Welrolio_Clinic_Humanmodel_head"))
            {
                bag.UseItem();
                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_head"));

                GameDataManager.SaveOperationData("AlGetHumanmodelHead");
            }
            else if (bag.IsSelect("Welrolio_Clinic_Humanmodel_lefthand"))
            {
                bag.UseItem();
                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_lefthand"));

                GameDataManager.SaveOperationData("AlGetHumanmodelLefthand");
            }
            else if (bag.IsSelect("Welrolio_Clinic_Humanmodel_righthand"))
            {
                bag.UseItem();
                bag.GetItem(GameDataManager.GetItemInfo("Welrolio_Clinic_Blood_Humanmodel_righthand"));

                GameDataManager.SaveOperationData("AlGetHumanmodelRighthand");
            }
        }
    }
}
