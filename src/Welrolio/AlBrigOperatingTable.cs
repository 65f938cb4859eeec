/*
 * Routes a tap on the input bar to one of two operation items. It chooses by whether the bag
 * currently has the turntable item selected; Open only defers to the base popup.
 */
namespace Welrolio
{
    public class AlBrigOperatingTable : BagPopBase
    {

        public OperationItem m_getBarImage;
        public OperationItem m_turntableImage;

        public override void Open()
        {
            base.Open();
        }

        public void OnClickInputBar()
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (bag.IsSelect("Welrolio_Workshop_Turntable"))
            {
                m_turntableImage.OnPointerClick(null);
            }
            else
            {
                m_getBarImage.OnPointerClick(null);
            }
        }
    }
}
