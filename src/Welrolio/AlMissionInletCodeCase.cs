/*
 * Clicking the soap only starts chat 10054, with an empty callback.
 */
namespace Welrolio
{
    public class AlMissionInletCodeCase : LockTextBase
    {

        public void OnClickSoap()
        {
            Window_Chat.ChargeStartChat("10054", delegate()
            {

            }, false);
        }
    }
}
