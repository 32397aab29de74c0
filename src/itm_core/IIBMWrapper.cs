/*
 * Supplies the client interface and an application logger built from that interface.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IIBMWrapper {
				IClientInterface getClientInterface();
				IApplicationLogger getApplicationLogger(IClientInterface clientInterface);
    }
}
