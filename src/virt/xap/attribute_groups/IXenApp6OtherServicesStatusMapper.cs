/*
 * Declares the mapper that turns a host's server and farm dictionaries, plus a collection of
 * service dictionaries, into attribute group data; it has the same shape as the critical services
 * mapper.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    [ImplementedBy(typeof(XenApp6OtherServicesStatusMapper))]
    public interface IXenApp6OtherServicesStatusMapper {
        IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> service);
    }
}
