/*
 * Lists the configuration variables the core declares: log level, record limit, instance name and
 * startup delay. Only the startup delay is marked optional, and the others use the builder
 * defaults. Each get call builds a new list.
 */
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ITMCoreConfigurationVariables : IITMCoreConfigurationVariables
    {
        public List<IConfigurationVariable> get()
        {
            return new List<IConfigurationVariable>
                       {
                           builder(ITMCoreConfiguration.LogLevel).build(),
                           builder(ITMCoreConfiguration.RecordLimit).build(),
                           builder(ITMCoreConfiguration.InstanceName).build(),
                           builder(ITMCoreConfiguration.StartUpDelay).optional().build()
                       };
        }

        /// <summary>
        /// This exists only to shorten the repeated Builder construction above.
        /// </summary>
        private ConfigurationVariable.Builder builder(IConfiguration configuration)
        {
            return new ConfigurationVariable.Builder(configuration);
        }
    }
}
