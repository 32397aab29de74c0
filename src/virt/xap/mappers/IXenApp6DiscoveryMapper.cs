/*
 * Maps a sequence of hostnames plus affinity, type and version strings to a single attribute group
 * data object through XenApp6DiscoveryMapper.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenApp6DiscoveryMapper))]
    public interface IXenApp6DiscoveryMapper
    {
        IAttributeGroupData map(IEnumerable<string> hostnames, string affinity, string type, string version);
    }
}
