/*
 * Declares the mapper that combines server, farm and session dictionaries with count, CPU load and
 * memory usage figures and an operating system memory and uptime dictionary into attribute group
 * data.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups {
    [ImplementedBy(typeof(XenApp6SessionDetailsMapper))]
    public interface IXenApp6SessionDetailsMapper {
        /// <summary>
        /// count, cpuLoad and memoryUsage map string keys to doubles, while the other dictionaries
        /// hold objects.
        /// </summary>
        IAttributeGroupData map(string hostname, Dictionary<string, object> xaServer,
		    Dictionary<string, object> farm, Collection<Dictionary<string, object>> session,
		    Dictionary<string, double> count, Dictionary<string, double> cpuLoad, Dictionary<string, double> memoryUsage, Dictionary<string, object> osSystemMemoryAndUptime);
    }
}
