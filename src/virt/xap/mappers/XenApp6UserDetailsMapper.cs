/*
 * Turns XenApp server, farm, session, process, ICA session and OS memory dictionaries into
 * per-user attribute group records. Sessions are grouped by AccountName, and each named group
 * yields one record of four strings and eighteen numbers. The numbers are session counts by
 * protocol and state, the summed CPU and memory of the user's processes, the earliest last-input
 * time, the session duration and ICA latency averages. Processes are tied to a user by an exact
 * AccountDisplayName match, and ICA sessions by the domain-less name in parentheses. Values that
 * cannot be computed are reported as -1, and a single placeholder record is emitted when there are
 * no sessions at all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6UserDetailsMapper : IXenApp6UserDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Ninject supplies the three dependencies through this constructor.
        /// </summary>
        [Inject]
        public XenApp6UserDetailsMapper(IAttributeGroupDataProvider attributeGroupDataProvider,
            IAttributeGroupRecordProvider attributeGroupRecordProvider,
            IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        public IAttributeGroupData map(string subnodeKey, Dictionary<string, object> xaServerDictionary,
            Dictionary<string, object> farmDictionary, Collection<Dictionary<string, object>> xaSessionDictionaries,
            Collection<Dictionary<string, object>> sessionProcessDictionaries,
            Collection<Dictionary<string, object>> icaSessionDetailsDictionaries,
            Dictionary<string, object> operatingSystemMemoryUptimeDictionary)
        {
            _applicationLogger.debug(String.Format("XenApp6UserDetailsMapper.map({0})", subnodeKey));
            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();
            var serverName = xaServerDictionary.SafelyGet("ServerName");
            var farmName = farmDictionary.SafelyGet("FarmName");
            var zoneName = xaServerDictionary.SafelyGet("ZoneName");

            // A missing TotalVisibleMemorySize becomes 0, and an unparseable one leaves
            // serverMemorySizeInKB at 0 through TryParse; either way the memory percentage later
            // falls back to -1 instead of dividing by zero.
            var totalMemoryString = (operatingSystemMemoryUptimeDictionary.SafelyGet("TotalVisibleMemorySize") ?? 0).ToString();
            long serverMemorySizeInKB;
            long.TryParse(totalMemoryString, out serverMemorySizeInKB);

            var sessionGroupings = xaSessionDictionaries.GroupBy(session => session.SafelyGet("AccountName")).ToList();
            // Only an empty session collection reaches here. The placeholder keeps the shape of a
            // user record, four strings with the account left null and then 18 numbers, so its
            // field count must stay in step with the adds at the end of the loop.
            if (sessionGroupings.Count == 0)
            {
                var emptyRecord = _attributeGroupRecordProvider.get();
                emptyRecord.addString(serverName);
                emptyRecord.addString(farmName);
                emptyRecord.addString(zoneName);
                emptyRecord.addString(null);
                for (var n = 0; n < 18; n++)
                {
                    emptyRecord.addNumber(null);
                }

                attributeGroupData.add(emptyRecord);
            }

            foreach (var accountSessions in sessionGroupings)
            {
                // Every session in a group shares the AccountName key, so this filter keeps either
                // all of them or none; groups keyed by a null or empty account are skipped and
                // produce no record.
                var activeSessions = accountSessions.Where(
                    x => !String.IsNullOrEmpty((x.SafelyGet("AccountName") ?? "").ToString())).ToList();
                if (activeSessions.Count == 0)
                {
                    continue;
                }

                var currentUser = accountSessions.Key.ToString();
                var domainLessCurrentUser = currentUser.Split('\\').Last();
                var attributeGroupRecord = _attributeGroupRecordProvider.get();
                // Processes are matched on the full account key, domain included.
                var userProcesses = sessionProcessDictionaries.Where(sp => (sp.SafelyGet("AccountDisplayName")??"").ToString() == currentUser).ToList();

                var sessionsWithLastInput =
                    accountSessions.Where(x => !String.IsNullOrWhiteSpace((x.SafelyGet("LastInputTime") ?? "").ToString()))
                        .ToList();
                // Min later picks the smallest converted string by string comparison, computed
                // separately from the DateTime minimum below.
                var earliestLogon =
                    sessionsWithLastInput.Select(
                        x =>
                            ITMTimeConverter.convertDateTimeStringToITMString((x.SafelyGet("LastInputTime") ?? "").ToString()))
                        .ToList();


                // Deferred query evaluated only by Min below; a LastInputTime that fails to parse
                // maps to DateTime.MinValue, which then becomes the minimum and makes the session
                // duration report -1.
                var earliestLogonAsDateTime = sessionsWithLastInput.Select(x =>
                {
                    DateTime time;
                    if (DateTime.TryParse((x.SafelyGet("LastInputTime") ?? "").ToString(), out time))
                    {
                        return time;
                    }
                    return DateTime.MinValue;
                });

                var earliestLogonIsoString = "";
                var earliestLogonDate = DateTime.MinValue;
                // Min on an empty sequence throws, so both minimums are taken only when some
                // session has a LastInputTime; otherwise the string stays empty and the date stays
                // MinValue.
                if (sessionsWithLastInput.Count() != 0)
                {
                    earliestLogonIsoString = earliestLogon.Min();
                    earliestLogonDate = earliestLogonAsDateTime.Min();
                }

                var serverTimeUsable =
                    accountSessions.Where(
                        x => !String.IsNullOrWhiteSpace((x.SafelyGet("CurrentTime") ?? "").ToString())).ToList();

                var serverDateTime = DateTime.MinValue;
                if (serverTimeUsable.Count() > 0)
                {
                    // Server time comes from the first session that carries a non-blank
                    // CurrentTime, parsed with DateTime.Parse.
                    serverDateTime = DateTime.Parse((serverTimeUsable.First().SafelyGet("CurrentTime") ?? "").ToString());
                }

                // session process information
                float totalCpu;
                long totalMemory;

                // -1 marks that no process belongs to this user, as opposed to a measured zero.
                if (userProcesses.Count == 0)
                {
                    totalCpu = -1;
                    totalMemory = -1;
                }
                else
                {
                        // Values that fail to parse add 0, because TryParse sets the out value to
                        // 0 on failure.
                        totalCpu = userProcesses.Sum(x =>
                    {
                        float processCpu;
                        float.TryParse((x.SafelyGet("PercentCpuLoad") ?? "0").ToString(), out processCpu);
                        return processCpu;
                    });

                    totalMemory = userProcesses.Sum(x =>
                    {
                        long processMemory;
                        long.TryParse((x.SafelyGet("WorkingSetSize")??"0").ToString(), out processMemory);
                        return processMemory;
                    });
                }

                // convert total memory into percentage.  if any are -1, default to -1
                float memoryPercentage;
                if (serverMemorySizeInKB == 0 || totalMemory < 0)
                {
                    memoryPercentage = -1;
                }
                else
                {
                    // Treats the summed working set as bytes and divides by 1024 to match the
                    // kilobyte server size; for example 536,870,912 bytes against 8,388,608 KB
                    // gives 100 × 524,288 / 8,388,608 = 6.25.
                    memoryPercentage = 100f*totalMemory/1024f/serverMemorySizeInKB;
                }

                // Counts distinct non-blank BrowserName values, not sessions: two sessions with
                // the same browser name count once.
                var browserSessions =
                    accountSessions.GroupBy(x => x.SafelyGet("BrowserName"))
                        .Where(x => !String.IsNullOrWhiteSpace((x.Key ?? "").ToString()))
                        .Count();

                // Sessions whose Protocol is missing or is anything other than Ica, Rdp or
                // Console, so the four protocol counts together add up to the group size.
                var otherProtocols =
                    accountSessions.Where(
                        dict => (dict.SafelyGet("Protocol") ?? "").ToString() != "Ica" && (dict.SafelyGet("Protocol") ?? "").ToString() != "Rdp" && (dict.SafelyGet("Protocol")??"").ToString() != "Console").Count();


                // Substring match, so any ICA session name containing the parenthesised user name
                // counts, whatever its domain.
                var icaSessions =
                    icaSessionDetailsDictionaries.Where(d => (d.SafelyGet("Name") ?? "").ToString().Contains("(" + domainLessCurrentUser + ")")).ToList();

               

                var avergeLatencies =
                    icaSessions.Select(s =>
                    {
                        float avgLatencyTotal;
                        // Unparseable or missing latency values become 0 and still take part in
                        // the average.
                        float.TryParse((s.SafelyGet("LatencySessionAverage") ?? "0").ToString(), out avgLatencyTotal);
                        return avgLatencyTotal;
                    }).ToList();

                var recentLatencies =
                    icaSessions.Select(s =>
                    {
                        float avgLatencyLast;
                        float.TryParse((s.SafelyGet("LatencyLastRecorded") ?? "0").ToString(), out avgLatencyLast);
                        return avgLatencyLast;
                    }).ToList();

                // session user info
                int sessionDuration;

                if (earliestLogonDate ==DateTime.MinValue || serverDateTime == DateTime.MinValue)
                {
                    sessionDuration = -1;
                }
                else
                {
                    // Whole minutes, truncated: a server time of 10:30 and an earliest last input
                    // of 09:15 give 75.
                    sessionDuration = (int)(serverDateTime - earliestLogonDate).TotalMinutes;
                }

                // Field order here is the record layout and must match the placeholder: four
                // strings, then 18 numbers.
                attributeGroupRecord.addString(serverName);
                attributeGroupRecord.addString(farmName);
                attributeGroupRecord.addString(zoneName);
                attributeGroupRecord.addString(accountSessions.Key);
                attributeGroupRecord.addNumber(accountSessions.Count());
                // en-US formatting forces a dot as decimal separator whatever the host culture, so
                // 12.5 becomes "12.50".
                attributeGroupRecord.addNumber(totalCpu < 0 ? "-1" : totalCpu.ToString("F2", CultureInfo.GetCultureInfo("en-US").NumberFormat));
                attributeGroupRecord.addNumber(DataConversionHelper.bytesToMB(totalMemory < 0 ? -1 : totalMemory));
                attributeGroupRecord.addNumber(browserSessions);
                // Reported as -1 when no session had a LastInputTime.
                attributeGroupRecord.addNumber(earliestLogonIsoString == "" ? "-1" : earliestLogonIsoString);
                attributeGroupRecord.addNumber(
                    accountSessions.Where(
                        x => (x.SafelyGet("Protocol") ?? "").ToString() == "Ica").Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(
                        x => (x.SafelyGet("Protocol") ?? "").ToString() == "Rdp").Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(
                        x => (x.SafelyGet("Protocol") ?? "").ToString() == "Console").Count());
                attributeGroupRecord.addNumber(otherProtocols);
                attributeGroupRecord.addNumber(
                    accountSessions.Where(x => (x.SafelyGet("State") ?? "").ToString() == "Active").Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(x => (x.SafelyGet("State") ?? "").ToString() == "Listening").Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(x => (x.SafelyGet("State") ?? "").ToString() == "Idle").Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(x => (x.SafelyGet("State") ?? "").ToString() == "Disconnected")
                        .Count());
                attributeGroupRecord.addNumber(
                    accountSessions.Where(x => (x.SafelyGet("State") ?? "").ToString() == "Down").Count());
                attributeGroupRecord.addNumber(sessionDuration);
                attributeGroupRecord.addNumber(memoryPercentage < 0 ? "-1" : memoryPercentage.ToString("F2", CultureInfo.GetCultureInfo("en-US").NumberFormat));
                // Average throws on an empty list, so the -1 guard on icaSessions.Count is needed
                // before averaging.
                attributeGroupRecord.addNumber(icaSessions.Count == 0 ? "-1" : recentLatencies.Average().ToString("F2", CultureInfo.GetCultureInfo("en-US").NumberFormat));
                attributeGroupRecord.addNumber(icaSessions.Count == 0 ? "-1" : avergeLatencies.Average().ToString("F2", CultureInfo.GetCultureInfo("en-US").NumberFormat));

                attributeGroupData.add(attributeGroupRecord);
            }

            return attributeGroupData;
        }
    }
}
