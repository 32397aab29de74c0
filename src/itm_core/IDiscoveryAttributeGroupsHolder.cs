/*
 * Holder for the list of discovery attribute groups, the discovery counterpart of
 * IAttributeGroupsHolder, which is written with set and read with get.
 */
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
namespace com.ibm.taltavel.agent.valmenia.itm_core {
    [ImplementedBy(typeof(DiscoveryAttributeGroupsHolder))]
    public interface IDiscoveryAttributeGroupsHolder {
        List<IDiscoveryAttributeGroup> get();
        void set(List<IDiscoveryAttributeGroup> discoveryAttributeGroups);
    }
}
