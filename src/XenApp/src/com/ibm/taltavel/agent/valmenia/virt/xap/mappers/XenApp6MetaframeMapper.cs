/*
 * Turns one server's metaframe counter readings into monitoring data that holds at most one
 * record. The map method gets an empty container from the injected data provider and a fresh
 * record from the record provider. It writes the server, farm and zone identity strings, lets the
 * record helper append its baseline values, then appends the metaframe counters as numbers in a
 * fixed sequence. Byte-based store and cache counters pass through bytesToKB first. The record is
 * kept only when the helper judges that it holds more than its essential attributes; otherwise the
 * caller gets the container back with nothing in it.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;
using System.Collections.Generic;

namespace XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6MetaframeMapper : XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers.IXenApp6MetaframeMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        /// <summary>
        /// The same helper is used twice per call: once to append the baseline values and once to
        /// decide whether the finished record is worth keeping.
        /// </summary>
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        /// <summary>
        /// Ninject resolves every dependency through this constructor, and the instance keeps
        /// nothing but these four references.
        /// </summary>
        [Inject]
        public XenApp6MetaframeMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger, IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }

        /// <summary>
        /// The hostname is used only for the debug trace. Every record value comes from the three
        /// dictionaries, each read by key through SafelyGet.
        /// </summary>
        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Dictionary<string, object> metaframe)
        {
            _applicationLogger.debug(String.Format("XenApp6MetaframeMapper.map({0})", hostname));
            IAttributeGroupData agd = _attributeGroupDataProvider.get();
            IAttributeGroupRecord agr = _attributeGroupRecordProvider.get();
            // Values are added without names, so their place in the record comes only from call
            // order: identity strings first, then the baseline, then the counters. Moving any line
            // here shifts every value after it.
            agr.addString(server.SafelyGet("ServerName"));
            agr.addString(farm.SafelyGet("FarmName"));
            agr.addString(server.SafelyGet("ZoneName"));
            _attributeGroupRecordHelper.AddBaseline(agr);
            agr.addNumber(metaframe.SafelyGet("ApplicationEnumerationsPersec"));
            agr.addNumber(metaframe.SafelyGet("ApplicationResolutionTimems"));
            agr.addNumber(metaframe.SafelyGet("ApplicationResolutionsFailedPersec"));
            agr.addNumber(metaframe.SafelyGet("ApplicationResolutionsPersec"));
            agr.addNumber(metaframe.SafelyGet("CumulativeServerLoad"));
            agr.addNumber(metaframe.SafelyGet("DataStoreConnectionFailure"));
            // Byte counters are wrapped in bytesToKB, while DataStorereads and the per-second
            // counts go in unchanged. A new byte-valued counter needs the same wrapping to match
            // the unit of its neighbours.
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DataStorebytesread")));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DataStorebytesreadPersec")));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DataStorebyteswrittenPersec")));
            agr.addNumber(metaframe.SafelyGet("DataStorereads"));
            agr.addNumber(metaframe.SafelyGet("DataStorereadsPersec"));
            agr.addNumber(metaframe.SafelyGet("DataStorewritesPersec"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStorebytesreadPersec")));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStorebyteswrittenPersec")));
            agr.addNumber(metaframe.SafelyGet("DynamicStoreGatewayUpdateCount"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStoreGatewayUpdateBytesSent")));
            agr.addNumber(metaframe.SafelyGet("DynamicStoreQueryCount"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStoreQueryRequestBytesReceived")));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStoreQueryResponseBytesSent")));
            agr.addNumber(metaframe.SafelyGet("DynamicStorereadsPersec"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStoreUpdateBytesReceived")));
            agr.addNumber(metaframe.SafelyGet("DynamicStoreUpdatePacketsReceived"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("DynamicStoreUpdateResponseBytesSent")));
            agr.addNumber(metaframe.SafelyGet("DynamicStorewritesPersec"));
            agr.addNumber(metaframe.SafelyGet("FilteredApplicationEnumerationsPersec"));
            agr.addNumber(metaframe.SafelyGet("ICARoundtripLatencyMedian"));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("LocalHostCachebytesreadPersec")));
            agr.addNumber(DataConversionHelper.bytesToKB(metaframe.SafelyGet("LocalHostCachebyteswrittenPersec")));
            agr.addNumber(metaframe.SafelyGet("LocalHostCachereadsPersec"));
            agr.addNumber(metaframe.SafelyGet("LocalHostCachewritesPersec"));
            agr.addNumber(metaframe.SafelyGet("MaximumnumberofXMLthreads"));
            agr.addNumber(metaframe.SafelyGet("NumberofbusyXMLthreads"));
            agr.addNumber(metaframe.SafelyGet("NumberofXMLthreads"));
            agr.addNumber(metaframe.SafelyGet("ResolutionWorkItemQueueExecutingCount"));
            agr.addNumber(metaframe.SafelyGet("ResolutionWorkItemQueueReadyCount"));
            agr.addNumber(metaframe.SafelyGet("WorkItemQueueExecutingCount"));
            agr.addNumber(metaframe.SafelyGet("WorkItemQueuePendingCount"));
            agr.addNumber(metaframe.SafelyGet("WorkItemQueueReadyCount"));
            agr.addNumber(metaframe.SafelyGet("ZoneElections"));
            agr.addNumber(metaframe.SafelyGet("ZoneElectionsTriggered"));
            agr.addNumber(metaframe.SafelyGet("ZoneElectionsWon"));
            // A record that carries only identity and baseline values is dropped, so in that case
            // the caller receives an empty container instead of a row.
            if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(agr))
            {
                agd.add(agr);
            }
            return agd;
        }
    }
}
