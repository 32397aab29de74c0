/*
 * Runnable application contract, which the Ninject kernel binds to the Application class.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(Application))]
    public interface IApplication {
        void run();
    }
}
