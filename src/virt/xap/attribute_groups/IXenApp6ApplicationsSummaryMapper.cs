/*
 * Declares the mapper that turns a host's server and farm dictionaries, plus one dictionary per
 * application, into attribute group data.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    /// <summary>
    /// The implementation sits in the mappers namespace rather than attribute_groups, so it is
    /// named fully qualified.
    /// </summary>
    [ImplementedBy(typeof(com.ibm.taltavel.agent.valmenia.virt.xap.mappers.XenApp6ApplicationsSummaryMapper))]
    public interface IXenApp6ApplicationsSummaryMapper {
        IAttributeGroupData map(string hostname, Dictionary<string, object> xaServerDictionary,
            Dictionary<string, object> xaFarmDictionary, Collection<Dictionary<string, object>> xaAppDictionaries);
    }
}
