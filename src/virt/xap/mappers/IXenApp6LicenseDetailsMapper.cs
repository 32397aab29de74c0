/*
 * Maps a hostname, server and farm dictionaries and a collection of licensing dictionaries to
 * attribute group data. The bound class is taken from an attribute_groups namespace rather than
 * from this one.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(attribute_groups.XenApp6LicenseDetailsMapper))]
    public interface IXenApp6LicenseDetailsMapper
    {
        IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> licensing);
    }
}
