/*
 * Maps a hostname, server and farm dictionaries and a collection of counter dictionaries to
 * attribute group data. Like the license mapper, its bound class lives in an attribute_groups
 * namespace and not in this one.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(attribute_groups.XenApp6SecureTicketAuthorityMapper))]
    public interface IXenApp6SecureTicketAuthorityMapper
    {
        IAttributeGroupData map(string hostname, Dictionary<string, object> serverDictionary, Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> getCounterDictionaries);
    }
}
