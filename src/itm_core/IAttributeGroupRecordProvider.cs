/*
 * Supplies IAttributeGroupRecord instances through get(); Ninject binds it to
 * AttributeGroupRecordProvider.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupRecordProvider))]
    public interface IAttributeGroupRecordProvider {
        IAttributeGroupRecord get();
    }


}
