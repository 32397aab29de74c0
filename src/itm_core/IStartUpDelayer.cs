/*
 * A single setInitialDelay() step, which Ninject binds to StartUpDelayer.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(StartUpDelayer))]
    public interface IStartUpDelayer {
        void setInitialDelay();
    }
}
