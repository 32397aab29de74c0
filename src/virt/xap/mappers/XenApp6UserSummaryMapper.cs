/*
 * Builds one summary record for a XenApp server holding its server, farm and zone names and three
 * session counts derived from the session dictionaries. Sessions are grouped by AccountName. Those
 * with a non-blank account count as active, every other session counts as disconnected, and the
 * total is their sum. Exactly one record is returned even when there are no sessions, in which
 * case all counts are zero; the hostname argument is used only for the debug log.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6UserSummaryMapper : IXenApp6UserSummaryMapper
    {
        private readonly IAttributeGroupDataProvider attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// For data summary collection
        /// </summary>
        public XenApp6UserSummaryMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            this.attributeGroupDataProvider = attributeGroupDataProvider;
            this.attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        public IAttributeGroupData map(string hostname, Dictionary<string, object> serverDictionary, Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> xaSessionDictionary)
        {
            _applicationLogger.debug(string.Format("XenApp6UserSummaryMapper.map({0})", hostname));
            IAttributeGroupData attributeGroupData = attributeGroupDataProvider.get();
            IAttributeGroupRecord attributeGroupRecord = attributeGroupRecordProvider.get();

            var sessionGroups = xaSessionDictionary.GroupBy(session => session.SafelyGet("AccountName")).ToList();
            // Null keys are replaced by an empty string before the blank check, so sessions
            // lacking an AccountName fall out of this list.
            var activeSessions = sessionGroups.Where(group => !string.IsNullOrWhiteSpace((group.Key??"").ToString())).ToList();

            var activeSessionCount = activeSessions.Sum(group => group.Count());
            // Disconnected is the remainder: with five sessions of which three name an account,
            // active is 3 and disconnected is 2.
            var disconnectedSessionCount = xaSessionDictionary.Count - activeSessionCount;

            attributeGroupRecord.addString(serverDictionary.SafelyGet("ServerName"));
            attributeGroupRecord.addString(farmDictionary.SafelyGet("FarmName"));
            attributeGroupRecord.addString(serverDictionary.SafelyGet("ZoneName"));
            attributeGroupRecord.addNumber(disconnectedSessionCount);
            attributeGroupRecord.addNumber(activeSessionCount);
            // The total always equals xaSessionDictionary.Count.
            attributeGroupRecord.addNumber(disconnectedSessionCount + activeSessionCount);

            attributeGroupData.add(attributeGroupRecord);


            return attributeGroupData;
        }
    }
}
