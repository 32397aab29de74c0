/*
 * Combines a hostname, server, RDP port and farm dictionaries with database IP and FQDN strings
 * into one attribute group data result. Ninject binds it to XenAppConfigurationSubnodeMapper,
 * whose name lacks the 6 found in this interface's name.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    [ImplementedBy(typeof(XenAppConfigurationSubnodeMapper))]
    public interface IXenApp6ConfigurationSubnodeMapper
    {
        IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> rdpPort, Dictionary<string, object> farm, string databaseIp, string fqdn);
    }
}
