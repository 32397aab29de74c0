/*
 * Locates the data provider definition without arguments; Ninject binds it to
 * DataProviderDefinitionFinder.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProviderDefinitionFinder))]
    public interface IDataProviderDefinitionFinder {
        IDataProviderDefinition find();
    }
}
