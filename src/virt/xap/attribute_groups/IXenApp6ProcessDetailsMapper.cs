/*
 * Declares the mapper that combines a host's server and farm dictionaries with one dictionary per
 * process into attribute group data.
 */
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.ibm.taltavel.agent.valmenia.itm_core;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    [ImplementedBy(typeof(XenApp6ProcessDetailsMapper))]
    public interface IXenApp6ProcessDetailsMapper {
        IAttributeGroupData map(string hostname, Dictionary<string, object> serverDictionary,
		    Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> processDetailsDictionaryCollection);
    }
}
