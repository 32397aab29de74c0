/*
 * Returns a list of configuration variables, kept apart from IDataProviderConfigurationVariables.
 */
using System.Collections.Generic;
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ITMCoreConfigurationVariables))]
    public interface IITMCoreConfigurationVariables {
        List<IConfigurationVariable> get();
    }
}
