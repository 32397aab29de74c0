/*
 * Loads a data provider definition identified by the klazz string.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProviderDefinitionLoader))]
    public interface IDataProviderDefinitionLoader {
        IDataProviderDefinition load(string klazz);
    }
}
