/*
 * Gives access to the extended data provider definition factory.
 */
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    public interface IDataProviderContext {
        IDataProviderDefinitionFactoryEx getDefinitionFactory();
    }
}
