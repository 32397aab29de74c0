/*
 * Checks a data provider's set of configuration variables; Ninject binds it to
 * DataProviderConfigurationVariablesValidator.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProviderConfigurationVariablesValidator))]
    public interface IDataProviderConfigurationVariablesValidator {
				void validate(IDataProviderConfigurationVariables dataProviderConfigurationVariables);
    }
}
