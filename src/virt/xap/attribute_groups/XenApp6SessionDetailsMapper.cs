/*
 * Turns a collection of session entries into one record for each distinct session that is not
 * listening. Each record joins the session with the server and farm names, with per-session CPU,
 * memory and process-count figures keyed by session id, and with total visible memory taken from
 * the operating system entry. map walks the session collection once and skips entries whose State
 * is "Listening" as well as any session id already seen. It then appends identity fields, the
 * helper's baseline, session properties, converted timestamps, cache numbers, per-session figures,
 * minutes elapsed since connect, last input and disconnect, and a memory percentage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6SessionDetailsMapper : IXenApp6SessionDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        /// <summary>
        /// Dependencies come in through constructor injection; everything map builds is local to a
        /// single call.
        /// </summary>
        [Inject]
        public XenApp6SessionDetailsMapper(IAttributeGroupDataProvider attributeGroupDataProvider,
                                           IAttributeGroupRecordProvider attributeGroupRecordProvider,
                                           IApplicationLogger applicationLogger,
                                           IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }

        /// <summary>
        /// count, cpuLoad and memoryUsage are keyed by the string form of the session id. An empty
        /// dictionary in any of them turns the matching field into -1 for every session.
        /// </summary>
        public IAttributeGroupData map(string hostname,
                                                 Dictionary<string, object> xaServer,
                                                 Dictionary<string, object> farm,
                                                 Collection<Dictionary<string, object>> session,
                                                 Dictionary<string, double> count,
                                                 Dictionary<string, double> cpuLoad,
                                                 Dictionary<string, double> memoryUsage,
                                                 Dictionary<string, object> osSystemMemoryAndUptime)
        {
            _applicationLogger.debug(string.Format("XenApp6SessionDetailsMapper.map({0})", hostname));

            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();

            // A missing TotalVisibleMemorySize becomes 0, and TryParse leaves totalMemory at 0
            // when the text does not parse; a zero total later forces the memory percentage to -1
            // instead of dividing by zero.
            var memoryString = (DictionaryHelpers.SafelyGet(osSystemMemoryAndUptime, "TotalVisibleMemorySize") ?? 0)
                .ToString();
            long totalMemory;
            long.TryParse(memoryString, out totalMemory);

            // Holds the session ids already turned into records during this call, compared as
            // strings.
            var listOfSessionIds = new List<string>();
            foreach (var dictionary in session)
            {
                var sessionState = DictionaryHelpers.SafelyGet(dictionary, "State");
                // Listening entries are dropped before the duplicate check, so they never reserve
                // a session id.
                if (sessionState != null && sessionState.ToString() == "Listening")
                {
                    continue;
                }

                var sessionIdObject = DictionaryHelpers.SafelyGet(dictionary, "SessionId");
                // Concatenating with an empty string turns a null SessionId into an empty string
                // and a number such as 3 into "3". That string is both the duplicate key and the
                // lookup key for the per-session dictionaries. Because every entry without a
                // SessionId gets the same key, only the first of them yields a record.
                var sessionId = sessionIdObject + "";
                if (listOfSessionIds.Contains(sessionId))
                {
                    //ignore duplicates
                    continue;
                }
                listOfSessionIds.Add(sessionId);

                // Each session gets a new record, and the identity fields and baseline are
                // repeated in every record.
                var attributeGroupRecord = _attributeGroupRecordProvider.get();

                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(xaServer, "ServerName"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(farm, "FarmName"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(xaServer, "ZoneName"));

                _attributeGroupRecordHelper.AddBaseline(attributeGroupRecord);

                // The raw SessionId object is written here, not its string form.
                attributeGroupRecord.addNumber(sessionIdObject);
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "SessionName"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "AccountName"));
                attributeGroupRecord.addString("");
                attributeGroupRecord.addString(sessionState);
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ClientName"));
                // Timestamps reach the converter through their string form, built by
                // concatenation, so a null value does not throw here.
                attributeGroupRecord.addString(
                    ITMTimeConverter.convertDateTimeStringToITMString(DictionaryHelpers.SafelyGet(dictionary, "LogOnTime") + ""));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "Protocol"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "VirtualIP"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "EncryptionLevel"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ServerBuffers"));
                attributeGroupRecord.addString(DataConversionHelper.ipv4Fix(DictionaryHelpers.SafelyGet(dictionary, "ClientIPV4")));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ClientBuffers"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ClientBuildNumber"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ColorDepth"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ClientDirectory"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "ClientProductId"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "HorizontalResolution"));
                attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(dictionary, "VerticalResolution"));
                // logonTime holds ConnectTime, not LogOnTime. It is kept in a variable, like
                // disconnectTime, lastInputTime and currentTime, because the elapsed-minute fields
                // below parse these values again.
                var logonTime = DictionaryHelpers.SafelyGet(dictionary, "ConnectTime");
                attributeGroupRecord.addString(ITMTimeConverter.convertDateTimeStringToITMString(logonTime + ""));
                var disconnectTime = DictionaryHelpers.SafelyGet(dictionary, "DisconnectTime");
                attributeGroupRecord.addString(ITMTimeConverter.convertDateTimeStringToITMString(disconnectTime + ""));
                var lastInputTime = DictionaryHelpers.SafelyGet(dictionary, "LastInputTime");
                attributeGroupRecord.addString(ITMTimeConverter.convertDateTimeStringToITMString(lastInputTime + ""));
                var currentTime = DictionaryHelpers.SafelyGet(dictionary, "CurrentTime");
                attributeGroupRecord.addString(ITMTimeConverter.convertDateTimeStringToITMString(currentTime + ""));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheLow"));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheTiny"));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheXms"));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheDisk"));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheSize"));
                attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(dictionary, "ClientCacheMinBitmapSize"));

                // This stays -1 unless a memory figure is written below, and a negative value
                // makes the memory percentage -1.
                long memoryDoubleInMB = -1;
                // Without a session id there is no key for the per-session dictionaries, so all
                // three figures become -1.
                if (string.IsNullOrEmpty(sessionId))
                {
                    attributeGroupRecord.addNumber(-1); //CPU Percentage
                    attributeGroupRecord.addNumber(-1); //Private Bytes in MB
                    attributeGroupRecord.addNumber(-1); //No of Processes
                }
                else
                {
                    // If cpuLoad has entries, this session's value is formatted with two decimals
                    // using en-US digits, so 7.5 is written as "7.50".
                    if (cpuLoad.Count == 0)
                    {
                        attributeGroupRecord.addNumber(-1);
                    }
                    else
                    {
                        attributeGroupRecord.addNumber(
                            DictionaryHelpers.SafelyGet(cpuLoad, sessionId)
                                .ToString("F2", CultureInfo.GetCultureInfo("en-US").NumberFormat));
                    }
                    if (memoryUsage.Count == 0)
                    {
                        attributeGroupRecord.addNumber(-1);
                    }
                    else
                    {
                        // Dividing by 1024 twice turns 157286400 into 150, which is formatted as
                        // "150" with no decimals and en-US digits so that long.TryParse below
                        // accepts it; the parsed value feeds the memory percentage.
                        var memoryDoubleInMBString = (DictionaryHelpers.SafelyGet(memoryUsage, sessionId)/1024.0/1024.0)
                            .ToString("F0",
                                      CultureInfo.GetCultureInfo("en-US")
                                          .NumberFormat);
                        long.TryParse(memoryDoubleInMBString, out memoryDoubleInMB);
                        attributeGroupRecord.addNumber(memoryDoubleInMBString);
                    }
                    if (count.Count == 0)
                    {
                        attributeGroupRecord.addNumber(-1);
                    }
                    else
                    {
                        // The process count is formatted with no decimals using en-US digits.
                        attributeGroupRecord.addNumber(
                            DictionaryHelpers.SafelyGet(count, sessionId).ToString("F0", CultureInfo.GetCultureInfo("en-US").NumberFormat));
                    }
                }

                //Idle
                DateTime curTime;
                DateTime logTime;
                DateTime lInTime;
                DateTime discTime;

                // Each timestamp is parsed again from its string form using the current culture;
                // if either side of a difference fails to parse, that elapsed-minute field becomes
                // -1.
                var currentTimeParsed = DateTime.TryParse(currentTime + "", out curTime);
                var connectedTimeParsed = DateTime.TryParse(logonTime + "", out logTime);
                var lastInputParsed = DateTime.TryParse(lastInputTime + "", out lInTime);
                var disconnectedTimeParsed = DateTime.TryParse(disconnectTime + "", out discTime);
                int per;
                // The int cast truncates toward zero, so a connect at 10:00:00 and a current time
                // of 11:30:50 give 90.83 minutes, written as 90. The value is negative if the
                // current time is the earlier of the two.
                if (currentTimeParsed && connectedTimeParsed)
                {
                    per = (int) (curTime - logTime).TotalMinutes;
                    attributeGroupRecord.addNumber(per);
                }
                else
                {
                    attributeGroupRecord.addNumber(-1);
                }
                // Minutes since the last input, computed with the same truncation.
                if (currentTimeParsed && lastInputParsed)
                {
                    per = (int) (curTime - lInTime).TotalMinutes;
                    attributeGroupRecord.addNumber(per);
                }
                else
                {
                    attributeGroupRecord.addNumber(-1);
                }
                // Minutes since disconnect, computed with the same truncation.
                if (currentTimeParsed && disconnectedTimeParsed)
                {
                    per = (int) (curTime - discTime).TotalMinutes;
                    attributeGroupRecord.addNumber(per);
                }
                else
                {
                    attributeGroupRecord.addNumber(-1);
                }

                float percentageOfUsedMemory;
                // Multiplying the megabyte figure by 1024 expresses it in kilobytes, so the result
                // is a percentage when totalMemory is in kilobytes. For example, 150 MB with
                // totalMemory 4194304 gives 1024*100*150/4194304 ≈ 3.66.
                if (totalMemory == 0 || memoryDoubleInMB < 0)
                {
                    percentageOfUsedMemory = -1;
                }
                else
                {
                    percentageOfUsedMemory = (1024*100.0f*memoryDoubleInMB)/totalMemory;
                }

                // The percentage is formatted with two decimals in en-US, so the -1 fallback is
                // written as "-1.00".
                attributeGroupRecord.addNumber(percentageOfUsedMemory.ToString("F2",
                    CultureInfo.GetCultureInfo("en-US").NumberFormat));

                // NOTE: adding a record which does NOT have more than the essential fields will cause
                // the agent to attempt to send the recordset when it is NOT full.  In this state, ITM
                // ignores the recordset and forces the agent to close the connection.  BTW, this is 
                // incorrect behavior on the part of ITM (page 2 of "Customizing monitoring behaviors"
                // within ITM help states that incomplete recordsets will be sent at the end of the 
                // data collection interval (DATAINT in KXXENV.ini))
                if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(attributeGroupRecord))
                    attributeGroupData.add(attributeGroupRecord);
            }
            // The container holds only those records that passed the essential-attributes check,
            // and it can end up with none.
            return attributeGroupData;
        }
    }
}
