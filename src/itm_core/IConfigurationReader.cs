/*
 * Reads configuration values by IConfiguration key, as required or optional, and returns the
 * product code.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ConfigurationReader))]
    public interface IConfigurationReader
    {
      string read(IConfiguration key);
      string readOptional(IConfiguration key);
      string getProductCode();
    }
}
