/*
 * Declares the mapper that combines a host's server, farm, server load and load evaluator
 * dictionaries with its session dictionaries and application entries into attribute group data.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    [ImplementedBy(typeof(XenApp6ApplicationDetailsMapper))]
    public interface IXenApp6ApplicationDetailsMapper {
        /// <summary>
        /// Each application entry is a tuple of two dictionaries, so two property sets travel
        /// together for each application.
        /// </summary>
        IAttributeGroupData map(string hostname, Dictionary<string, object> xaServerDictionary,
		    Dictionary<string, object> farmDictionary, Dictionary<string, object> serverLoadDictionary,
		    Dictionary<string, object> serverLoadEvaluator, Collection<Dictionary<string, object>> xaSessionDictionaries, Collection<System.Tuple<Dictionary<string, object>, Dictionary<string, object>>> applications);
    }
}
