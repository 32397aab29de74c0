/*
 * Hands out IAttributeGroupDataRecordSetter instances through get(); Ninject binds it to
 * AttributeGroupDataRecordSetterProvider.
 */
using Ninject.ImplementedBy.Attributes;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupDataRecordSetterProvider))]
    public interface IAttributeGroupDataRecordSetterProvider {
        IAttributeGroupDataRecordSetter get();
    }
}
