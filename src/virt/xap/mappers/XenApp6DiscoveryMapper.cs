/*
 * Produces the discovery record for a XenApp 6 node: a single record holding the first hostname,
 * the affinity, type and version, with the first hostname repeated in three slots. Unlike the
 * summary and services mappers, it calls add without any essential-attribute check.
 */
using System.Collections.Generic;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6DiscoveryMapper : IXenApp6DiscoveryMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6DiscoveryMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        /// <summary>
        /// hostnames must hold at least one item, because First throws InvalidOperationException on
        /// an empty sequence, already at the debug call. Only the first item is used and any others
        /// are ignored. First runs twice, so a lazy sequence is enumerated twice.
        /// </summary>
        public IAttributeGroupData map(IEnumerable<string> hostnames, string affinity, string type, string version)
        {
            _applicationLogger.debug(string.Format("XenApp6DiscoveryMapper.map({0})", hostnames.First()));

            var attributeGroupData = _attributeGroupDataProvider.get();
            var attributeGroupRecord = _attributeGroupRecordProvider.get();
            var primaryNodeName = hostnames.First();

            // primaryNodeName fills slots one, four and six, while affinity, type and version sit
            // in slots two, three and five.
            attributeGroupRecord.addString(primaryNodeName);
            attributeGroupRecord.addString(affinity);
            attributeGroupRecord.addString(type);
            attributeGroupRecord.addString(primaryNodeName);
            attributeGroupRecord.addString(version);
            attributeGroupRecord.addString(primaryNodeName);

            attributeGroupData.add(attributeGroupRecord);
            return attributeGroupData;
        }
    }
}
