/*
 * Declares the mapper that builds attribute group data for a subnode key from server and farm
 * dictionaries, from collections of sessions, session processes and ICA session details, and from
 * an operating system memory and uptime dictionary.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    /// <summary>
    /// The implementation lives in the mappers namespace, so it is named fully qualified.
    /// </summary>
    [ImplementedBy(typeof(com.ibm.taltavel.agent.valmenia.virt.xap.mappers.XenApp6UserDetailsMapper))]
    public interface IXenApp6UserDetailsMapper {
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> xaServerDictionary,
            Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> xaSessionDictionaries, 
            Collection<Dictionary<string, object>> sessionProcessDictionaries, Collection<Dictionary<string, object>> icaSessionDetailsDictionaries,
            Dictionary<string, object> operatingSystemMemoryUptimeDictionary);
    }
}
