/*
 * Maps a hostname, server and farm dictionaries and an sdkPresent string to one attribute group
 * data result. Ninject binds it to XenApp6AgentConnectionInfoMapper.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenApp6AgentConnectionInfoMapper))]
    public interface IXenApp6AgentConnectionInfoMapper
    {
        IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, string sdkPresent);
    }
}
