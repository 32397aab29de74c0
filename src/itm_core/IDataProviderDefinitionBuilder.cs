/*
 * Produces an IDataProviderDefinition without inputs; Ninject binds it to
 * DataProviderDefinitionBuilder.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProviderDefinitionBuilder))]
    public interface IDataProviderDefinitionBuilder {
        IDataProviderDefinition build();
    }
}
