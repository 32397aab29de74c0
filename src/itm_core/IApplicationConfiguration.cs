/*
 * Configuration store contract: a product code plus string variables that are set by key and read
 * back with get or getOptional.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
  [ImplementedBy(typeof(ApplicationConfiguration))]
    public interface IApplicationConfiguration {
        void setProductCode(string productCode);
        string getProductCode();
        void setVariable(string key, string value);
        string get(string key);
        string getOptional(string key);
    }
}
