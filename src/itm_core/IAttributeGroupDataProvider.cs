/*
 * Supplies an attribute group data instance through get(); Ninject binds it to
 * AttributeGroupDataProvider.
 */
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupDataProvider))]
    public interface IAttributeGroupDataProvider {
        IAttributeGroupData get();
    }
}
