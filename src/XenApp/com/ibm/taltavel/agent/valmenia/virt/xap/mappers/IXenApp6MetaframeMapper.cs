/*
 * Declares the mapper contract that combines server and farm dictionaries with one metaframe
 * dictionary into attribute group data keyed by subnode.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject.ImplementedBy.Attributes;

namespace XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers {
    [ImplementedBy(typeof(XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.mappers.XenApp6MetaframeMapper))]
    public interface IXenApp6MetaframeMapper {
        /// <summary>
        /// Takes a single metaframe dictionary, not a collection as the services mappers do.
        /// </summary>
        IAttributeGroupData map(string subnodeKey, Dictionary<string, object> server, Dictionary<string, object> farm, Dictionary<string, object> metaframe);
    }
}
