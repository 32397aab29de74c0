/*
 * Produces attribute group data keyed by a subnode key rather than a hostname. It works from
 * server and farm dictionaries and a collection of ICA session detail dictionaries, and is bound
 * to XenApp6IcaSessionDetailsMapper.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenApp6IcaSessionDetailsMapper))]
    public interface IXenApp6IcaSessionDetailsMapper
    {
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> icaSessionDetails);
    }
}
