/*
 * Builds a single-record data set that describes how the server was reached: server, farm and zone
 * names plus two presence flags. The values are appended in a fixed order, and that order defines
 * the record's columns.
 */
using System;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6AgentConnectionInfoMapper : IXenApp6AgentConnectionInfoMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenApp6AgentConnectionInfoMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, string sdkPresent)
        {
            _applicationLogger.debug(string.Format("XenApp6AgentConnectionInfoMapper.map({0})", hostname));
            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();
            IAttributeGroupRecord attributeGroupRecord = _attributeGroupRecordProvider.get();

            // Concatenating with an empty string turns a missing server name into "" instead of
            // null.
            string serverName = "" + server.SafelyGet("ServerName");
            string zoneName = server.SafelyGetFirstQuote("ZoneName") ?? "";

            // The cast throws if the farm value exists but is not a string.
            string farmName = (string)farm.SafelyGet("FarmName") ?? "";
            // Either name being non-blank counts as present; for example, an empty farm with zone
            // "Z1" gives "True", and both blank gives "False".
            string winApiPresent = (!String.IsNullOrWhiteSpace(farmName) || !String.IsNullOrWhiteSpace(zoneName)) ? "True" : "False";

            attributeGroupRecord.addString(serverName);
            attributeGroupRecord.addString(farmName);
            attributeGroupRecord.addString(zoneName);
            attributeGroupRecord.addBoolean(winApiPresent);
            // The SDK flag is appended exactly as the caller passed it, without any check.
            attributeGroupRecord.addBoolean(sdkPresent);

            attributeGroupData.add(attributeGroupRecord);
            return attributeGroupData;
        }
    }
}
