/*
 * Declares the mapper that combines a host's server and farm dictionaries with one dictionary per
 * worker group into attribute group data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    [ImplementedBy(typeof(XenApp6WorkerGroupsMapper))]
    public interface IXenApp6WorkerGroupsMapper {
        IAttributeGroupData map(string hostname, Dictionary<string, object> server,
		    Dictionary<string, object> farm, Collection<Dictionary<string, object>> workerGroups);
    }
}
