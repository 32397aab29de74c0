/*
 * Writes the client interface's environment to the debug log. The names of configuration variables
 * marked filtered are collected and passed, with the product code, to the password filter. Every
 * entry of the filtered result is then logged as key => value, except keys containing "password"
 * in any case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class EnvironmentLogger : IEnvironmentLogger
    {
        private readonly IClientInterface _clientInterface;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IEnvironmentPasswordFilter _environmentPasswordFilter;

        [Inject]
        public EnvironmentLogger(IClientInterface clientInterface, IApplicationLogger applicationLogger, IEnvironmentPasswordFilter environmentPasswordFilter)
        {
            _clientInterface = clientInterface;
            _applicationLogger = applicationLogger;
            _environmentPasswordFilter = environmentPasswordFilter;
        }

        public void dumpEnvironment(IDataProviderConfigurationVariables dataProviderConfigurationVariables)
        {
            IDictionary environment = _clientInterface.getEnvironment();
            // Throws if getVariables returns null, since FindAll is called on the result directly.
            List<IConfigurationVariable> filteredVariableConfigurations = dataProviderConfigurationVariables.getVariables().FindAll(item => item.isFiltered());
            List<string> filteredEnvironmentVariables = filteredVariableConfigurations.ConvertAll(item => item.getName());
            string productCode = dataProviderConfigurationVariables.getProductCode();
            IDictionary filteredEnvironment = _environmentPasswordFilter.filter(environment, productCode, filteredEnvironmentVariables);

            ICollection keys = filteredEnvironment.Keys;
            // The foreach casts each key to string, so a non-string key would throw
            // InvalidCastException.
            foreach (string key in keys)
            {
                if (!key.ToLower().Contains("password"))
                {
                    _applicationLogger.debug(key + @" => " + filteredEnvironment[key]);
                }
            }
        }
    }
}
