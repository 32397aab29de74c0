/*
 * Declares the mapper that turns server and farm dictionaries, plus one dictionary per session,
 * into attribute group data for a subnode key.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    /// <summary>
    /// The implementation is in the mappers namespace, hence the fully qualified name.
    /// </summary>
    [ImplementedBy(typeof(com.ibm.taltavel.agent.valmenia.virt.xap.mappers.XenApp6UserSummaryMapper))]
    public interface IXenApp6UserSummaryMapper {
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> xaserverDictionary,
            Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> xaSessionDictionaries);
    }
}
