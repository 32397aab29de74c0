/*
 * Checks a data provider definition before use. The configuration variables, initializer,
 * attribute groups and task handlers must all be non-null; they are tested in that order, and the
 * first null throws ApplicationException. Only then are the configuration variables themselves
 * checked for a null product code or variable list. Empty lists pass every check.
 */
using System;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProviderDefinitionValidator : IDataProviderDefinitionValidator
    {
        private readonly IDataProviderConfigurationVariablesValidator _dataProviderConfigurationVariablesValidator;

        [Inject]
        public DataProviderDefinitionValidator(IDataProviderConfigurationVariablesValidator dataProviderConfigurationVariablesValidator)
        {
            _dataProviderConfigurationVariablesValidator = dataProviderConfigurationVariablesValidator;
        }

        public void validate(IDataProviderDefinition definition)
        {
            IDataProviderConfigurationVariables configurationVariables = definition.getConfigurationVariables();
            if (configurationVariables == null)
            {
                throw new ApplicationException("The given data provider configuration variables object was null.");
            }

            if (definition.getDataProviderInitializer() == null)
            {
                throw new ApplicationException("The given data provider initializer object was null.");
            }

            if (definition.getAttributeGroups() == null)
            {
                throw new ApplicationException("The given data gatherer list was null.");
            }

            if (definition.getTaskHandlers() == null)
            {
                throw new ApplicationException("The given task handler list was null.");
            }

            // Reached only after all four null checks pass, so the inner validator is never handed
            // a null object.
            _dataProviderConfigurationVariablesValidator.validate(configurationVariables);
        }
    }
}
