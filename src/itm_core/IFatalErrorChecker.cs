/*
 * A parameterless check() step, which Ninject binds to FatalErrorChecker.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(FatalErrorChecker))]
    public interface IFatalErrorChecker {
        void check();
    }
}
