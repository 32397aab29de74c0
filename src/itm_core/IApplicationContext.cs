/*
 * Builds a Ninject kernel from the client interface and the application logger.
 */
using Ninject;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IApplicationContext {
        IKernel build(IClientInterface clientInterface, IApplicationLogger applicationLogger);
    }
}
