/*
 * Reads configuration values by handing the key's value() string to the application configuration.
 * read uses the plain get, readOptional uses getOptional, and the product code is passed straight
 * through.
 */
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.itm_core
{
    public class ConfigurationReader : IConfigurationReader
    {
        private readonly IApplicationConfiguration applicationConfiguration;

        [Inject]
        public ConfigurationReader(IApplicationConfiguration applicationConfiguration)
        {
            this.applicationConfiguration = applicationConfiguration;
        }

        public string read(IConfiguration key)
        {
            return this.applicationConfiguration.get(key.value());
        }

        public string readOptional(IConfiguration key)
        {
            return this.applicationConfiguration.getOptional(key.value());
        }

        public string getProductCode()
        {
            return this.applicationConfiguration.getProductCode();
        }
    }
}
