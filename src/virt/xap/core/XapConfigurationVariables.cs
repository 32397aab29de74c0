/*
 * Supplies the agent's product code and configuration variable list to the core's data-provider
 * interface.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.core
{
    public class XapConfigurationVariables : IDataProviderConfigurationVariables
    {
        private static readonly string PRODUCT_CODE = "KXA";
        /// <summary>
        /// One static list shared by every instance and returned by reference from getVariables, so
        /// anything added to it by a caller is seen by all instances.
        /// </summary>
        private static readonly List<IConfigurationVariable> CONFIGURATION_VARIABLES = new List<IConfigurationVariable>();

        public string getProductCode()
        {
            return PRODUCT_CODE;
        }

        public List<IConfigurationVariable> getVariables()
        {
            return CONFIGURATION_VARIABLES;
        }
    }
}
