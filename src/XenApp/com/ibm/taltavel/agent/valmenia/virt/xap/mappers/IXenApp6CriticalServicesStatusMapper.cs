/*
 * Declares the mapper contract that turns one server dictionary, one farm dictionary and a
 * collection of service dictionaries into attribute group data for a subnode key.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers {
    /// <summary>
    /// Inside this namespace a bare com would resolve to the enclosing XenApp.com namespace, so
    /// global:: is needed to reach the root one.
    /// </summary>
    [ImplementedBy(typeof(global::com.ibm.taltavel.agent.valmenia.virt.xap.mappers.XenApp6CriticalServicesStatusMapper))]
    public interface IXenApp6CriticalServicesStatusMapper {
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> criticalServices);
    }
}
