/*
 * Creates the client interface and the application logger, returning a new instance on every call.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class IBMWrapper : IIBMWrapper
    {
        public IClientInterface getClientInterface()
        {
            return new ClientInterface();
        }

        public IApplicationLogger getApplicationLogger(IClientInterface clientInterface)
        {
            // The clientInterface argument is not used. The logger is built from a
            // critical-section runner and a Ras1 log wrapper.
            return new ApplicationLogger(new CriticalSectionRunner(), new global::ibm.taltavel.agent.valmenia.itm_core.logging.Ras1LogWrapper());
        }
    }
}
