/*
 * Takes a subnode key, two single dictionaries named extractFirst and dictionary, and a collection
 * of session dictionaries, and returns attribute group data. XenApp6SessionSummaryMapper
 * implements it.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenApp6SessionSummaryMapper))]
    public interface IXenApp6SessionSummaryMapper
    {
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> extractFirst, Dictionary<string, object> dictionary, Collection<Dictionary<string, object>> xaSessionDictionaries);
    }
}
