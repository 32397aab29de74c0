/*
 * Builds an IApplication from the client interface and application logger it is given.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IApplicationBuilder {
        IApplication buildApplication(IClientInterface clientInterface, IApplicationLogger applicationLogger);
    }
}
