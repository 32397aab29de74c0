/*
 * Condenses a farm server's session list into one record of counts: the server, farm and zone
 * names, the total number of sessions, how many sessions are in each of fourteen State values, and
 * how many use each of the Ica, Rdp and Console protocols or any other. The class gets its data
 * and record objects from injected providers. It filters the session dictionaries with one LINQ
 * query per bucket and writes the counts into the record in a fixed sequence. The map call needs
 * nothing beyond construction and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.itm_core;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6SessionSummaryMapper : IXenApp6SessionSummaryMapper
    {
        private readonly IAttributeGroupDataProvider attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Ninject calls this constructor with the three services; the mapper only stores them, so
        /// one instance can serve many map calls.
        /// </summary>
        [Ninject.Inject]
        public XenApp6SessionSummaryMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            this.attributeGroupDataProvider = attributeGroupDataProvider;
            this.attributeGroupRecordProvider = attributeGroupRecordProvider;
            this._applicationLogger = applicationLogger;
        }

        /// <summary>
        /// Builds a fresh data object holding a single record on each call. xaSessionDictionaries
        /// must not be null, because the first query's Where call rejects a null source.
        /// serverDictionary and farmDictionary are only read through SafelyGet. An empty session
        /// collection yields a record whose counts are all zero.
        /// </summary>
        public IAttributeGroupData map(string hostname, Dictionary<string, object> serverDictionary, Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> xaSessionDictionaries)
        {
            _applicationLogger.debug(String.Format("XenApp6SessionSummaryMapper.map({0})", hostname));
            IAttributeGroupData attributeGroupData = attributeGroupDataProvider.get();
            IAttributeGroupRecord attributeGroupRecord = attributeGroupRecordProvider.get();

            // Each query is deferred: nothing is filtered until Count() is called below, and every
            // Count() walks the whole collection again. A null Protocol becomes an empty string
            // before the comparison, which is ordinal and case-sensitive, so a value of "ica"
            // would not be counted here.
            IEnumerable<Dictionary<string, object>> icaSessions =
                from dict in xaSessionDictionaries
                where "Ica" == ((DictionaryHelpers.SafelyGet( dict, "Protocol") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> rdpSessions =
                from dict in xaSessionDictionaries
                where "Rdp" == ((DictionaryHelpers.SafelyGet( dict, "Protocol") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> consoleSessions =
                from dict in xaSessionDictionaries
                where "Console" == ((DictionaryHelpers.SafelyGet( dict, "Protocol") ?? "").ToString())
                select dict;
            // This is the catch-all for protocols: any value other than the three exact strings,
            // including a null Protocol (seen as ""), is counted here. Because the four protocol
            // buckets are disjoint and cover every session, the four protocol counts always add up
            // to the total.
            IEnumerable<Dictionary<string, object>> unknownProtocolSessions =
                from dict in xaSessionDictionaries
                where !new []{"Ica", "Rdp", "Console"}.Contains((DictionaryHelpers.SafelyGet( dict, "Protocol") ?? "").ToString())
                select dict;

            // The state buckets have no catch-all. A session whose State is null or not one of
            // these fourteen strings shows up only in the total, so the state counts can sum to
            // less than it. For example, three sessions with State Active, Active and Listen give
            // a total of 3 but an Active count of 2 and no other state count.
            IEnumerable<Dictionary<string, object>> unknownStateSessions =
                from dict in xaSessionDictionaries
                where "Unknown" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> activeSessions =
                from dict in xaSessionDictionaries
                where "Active" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> connectedSessions =
                from dict in xaSessionDictionaries
                where "Connected" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> connectingSessions =
                from dict in xaSessionDictionaries
                where "Connecting" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> shadowingSessions =
                from dict in xaSessionDictionaries
                where "Shadowing" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> disconnectedSessions =
                from dict in xaSessionDictionaries
                where "Disconnected" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> idleSessions =
                from dict in xaSessionDictionaries
                where "Idle" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> resettingSessions =
                from dict in xaSessionDictionaries
                where "Resetting" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> downSessions =
                from dict in xaSessionDictionaries
                where "Down" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> initializingSessions =
                from dict in xaSessionDictionaries
                where "Initializing" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> staleSessions =
                from dict in xaSessionDictionaries
                where "Stale" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> licensedSessions =
                from dict in xaSessionDictionaries
                where "Licensed" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> unlicensedSessions =
                from dict in xaSessionDictionaries
                where "Unlicensed" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;
            IEnumerable<Dictionary<string, object>> reconnectedSessions =
                from dict in xaSessionDictionaries
                where "Reconnected" == ((DictionaryHelpers.SafelyGet( dict, "State") ?? "").ToString())
                select dict;

            // Values enter the record in this order: three strings, then the total, the fourteen
            // state counts and the four protocol counts. Reordering or inserting a value shifts
            // every value after it.
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet( serverDictionary, "ServerName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet( farmDictionary, "FarmName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet( serverDictionary, "ZoneName"));
            // The total uses the collection's own Count property rather than a query, so it
            // includes sessions that fall into no state bucket.
            attributeGroupRecord.addNumber(xaSessionDictionaries.Count); 
            attributeGroupRecord.addNumber(unknownStateSessions.Count()); 
            attributeGroupRecord.addNumber(activeSessions.Count()); 
            attributeGroupRecord.addNumber(connectedSessions.Count()); 
            attributeGroupRecord.addNumber(connectingSessions.Count()); 
            attributeGroupRecord.addNumber(shadowingSessions.Count()); 
            attributeGroupRecord.addNumber(disconnectedSessions.Count()); 
            attributeGroupRecord.addNumber(idleSessions.Count()); 
            attributeGroupRecord.addNumber(resettingSessions.Count()); 
            attributeGroupRecord.addNumber(downSessions.Count()); 
            attributeGroupRecord.addNumber(initializingSessions.Count()); 
            attributeGroupRecord.addNumber(staleSessions.Count()); 
            attributeGroupRecord.addNumber(licensedSessions.Count()); 
            attributeGroupRecord.addNumber(unlicensedSessions.Count()); 
            attributeGroupRecord.addNumber(reconnectedSessions.Count()); 
            attributeGroupRecord.addNumber(icaSessions.Count());
            attributeGroupRecord.addNumber(rdpSessions.Count());
            attributeGroupRecord.addNumber(consoleSessions.Count());
            attributeGroupRecord.addNumber(unknownProtocolSessions.Count());
            // The record is added only after all of its values are in place, so the returned data
            // object holds exactly this one complete record.
            attributeGroupData.add(attributeGroupRecord);
            return attributeGroupData;
        }
    }
}
