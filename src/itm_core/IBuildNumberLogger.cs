/*
 * A single logBuildNumber() step, which Ninject binds to BuildNumberLogger.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(BuildNumberLogger))]
    public interface IBuildNumberLogger {
        void logBuildNumber();
    }
}
