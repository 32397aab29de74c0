/*
 * Copies configuration for one product code out of the host environment into the application
 * configuration. The product code is saved first, then the environment is fetched once. Core
 * variables and the provider's own variables are merged, with the core ones ahead, and each is
 * handed to the saver in that order.
 */
using System.Collections.Generic;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ConfigurationBuilder : IConfigurationBuilder
    {
        private readonly IClientInterface clientInterface;
        private readonly IConfigurationSaver configurationSaver;
        private readonly IITMCoreConfigurationVariables itmCoreConfigurationVariables;

        [Inject]
        public ConfigurationBuilder(IClientInterface clientInterface, IConfigurationSaver configurationSaver, IITMCoreConfigurationVariables itmCoreConfigurationVariables)
        {
            this.configurationSaver = configurationSaver;
            this.itmCoreConfigurationVariables = itmCoreConfigurationVariables;
            this.clientInterface = clientInterface;
        }

        /// <summary>
        /// A missing required variable makes saveVariable throw partway through the loop. Variables
        /// earlier in the merged list are already saved when that exception leaves this method.
        /// </summary>
        public void setupDataProviderConfigurationVariables(IDataProviderConfigurationVariables dataProviderConfigurationVariables)
        {
            string productCode = dataProviderConfigurationVariables.getProductCode();
            // Throws on an empty code before the environment is ever read.
            configurationSaver.saveProductCode(productCode);

            var environment = this.clientInterface.getEnvironment();
            List<IConfigurationVariable> itmCoreVariables = itmCoreConfigurationVariables.get();
            List<IConfigurationVariable> configurationVariables = dataProviderConfigurationVariables.getVariables();

            List<IConfigurationVariable> mergedVariables = new List<IConfigurationVariable>();
            mergedVariables.AddRange(itmCoreVariables);
            mergedVariables.AddRange(configurationVariables);

            foreach (IConfigurationVariable v in mergedVariables)
            {
                configurationSaver.saveVariable(productCode, v, environment);
            }
        }
    }
}
