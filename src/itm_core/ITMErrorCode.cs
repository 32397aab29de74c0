/*
 * The fixed error codes sent to ITM: General is 1 and DataGatheringPaused is 500.
 * ITMResponder.sendError passes value() to the client.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public sealed class ITMErrorCode : IErrorCode
    {
        public static readonly ITMErrorCode General = new ITMErrorCode(1);
        public static readonly ITMErrorCode DataGatheringPaused = new ITMErrorCode(500);
        private int val;

        private ITMErrorCode(int val)
        {
            this.val = val;
        }

        public int value()
        {
            return val;
        }
    }
}
