/*
 * Holder contract for a list of attribute groups, which is written with set and read back with
 * get.
 */
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(AttributeGroupsHolder))]
    public interface IAttributeGroupsHolder {
        void set(List<IAttributeGroup> attributeGroups);
        List<IAttributeGroup> get();
    }
}
