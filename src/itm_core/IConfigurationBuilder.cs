/*
 * Takes a data provider's configuration variables and sets them up; Ninject binds it to
 * ConfigurationBuilder.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(ConfigurationBuilder))]
    public interface IConfigurationBuilder {
        void setupDataProviderConfigurationVariables(IDataProviderConfigurationVariables dataProviderConfigurationVariables);
    }
}
