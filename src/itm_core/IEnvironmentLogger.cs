/*
 * Dumps the environment, given the data provider's configuration variables; Ninject binds it to
 * EnvironmentLogger.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(EnvironmentLogger))]
    public interface IEnvironmentLogger {
         void dumpEnvironment(IDataProviderConfigurationVariables dataProviderConfigurationVariables);
    }
}
