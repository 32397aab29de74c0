/*
 * Rejects a configuration variables object whose product code or variable list is null, throwing
 * ApplicationException for the first null found. An empty code or an empty list passes.
 */
using System;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class DataProviderConfigurationVariablesValidator : IDataProviderConfigurationVariablesValidator
    {
        public void validate(IDataProviderConfigurationVariables dataProviderConfigurationVariables)
        {
            if (dataProviderConfigurationVariables.getProductCode() == null)
            {
                throw new ApplicationException("The given product code was null.");
            }

            if (dataProviderConfigurationVariables.getVariables() == null)
            {
                throw new ApplicationException("DataProvider Configuration Variables were null.");
            }
        }
    }
}
