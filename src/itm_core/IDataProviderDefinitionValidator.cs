/*
 * Checks a data provider definition and returns nothing; Ninject binds it to
 * DataProviderDefinitionValidator.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DataProviderDefinitionValidator))]
    public interface IDataProviderDefinitionValidator {
        void validate(IDataProviderDefinition definition);
    }
}
