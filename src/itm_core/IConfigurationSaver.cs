/*
 * Saves the product code and individual configuration variables. saveVariable also receives the
 * product code and the environment dictionary.
 */
using System.Collections;
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
  [ImplementedBy(typeof(ConfigurationSaver))]
    public interface IConfigurationSaver {
        void saveProductCode(string productCode);
        void saveVariable(string productCode, IConfigurationVariable variable, IDictionary environment);
    }
}
