/*
 * Builds one status record for a XenApp server by combining WMI-style dictionaries,
 * performance-counter samples and four health-check flags passed in by the caller. The constructor
 * looks up the localized name of the "% Processor Time" counter once. map then uses that name
 * through getDictionaryForPath to pick the CPU sample, and derives memory and CPU percentages,
 * uptime in minutes and an average ICA latency. It appends these alongside raw server fields, with
 * getTrimmedZone cleaning the zone name first. Derived values that cannot be computed are written
 * as -1, except latency, which falls back to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using System.Management;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6StatusMapper:IXenApp6StatusMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Holds the counter name as returned by RegistryReader. map matches it against each CPU
        /// sample's Path, so changing this field after construction changes which sample is chosen.
        /// </summary>
        public string PROCESSOR_TIME = "";

        [Ninject.Inject]
        public XenApp6StatusMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            this._attributeGroupDataProvider = attributeGroupDataProvider;
            this._attributeGroupRecordProvider = attributeGroupRecordProvider;
            this._applicationLogger = applicationLogger;

            // The translation is read once per mapper instance, here in the constructor, not on
            // each map call.
            RegistryReader reader = new RegistryReader(_applicationLogger, new RegistryWrapper());
            PROCESSOR_TIME = reader.GetTranslatedString("% Processor Time");
        }


        /// <summary>
        /// Each call builds a new data object with a single record. The explicit, anonymous and
        /// down session counts are simply the sizes of the three collections passed in, so those
        /// collections must not be null.
        /// </summary>
        public IAttributeGroupData map(string hostname, 
            Dictionary<string, object> metaframeServerDictionary, 
            Dictionary<string, object> memoryUsedDictionary, 
            Dictionary<string, object> operatingSystemDictionary,
            Dictionary<string, object> metaframePresentationServerDictionary, 
            Dictionary<string, object> loadEvaluatorDictionary, 
            Collection<Dictionary<string, object>> cpuUsageDictionaries, 
            Collection<Dictionary<string, object>> metaframeSessionExplicitDictionaries, 
            Collection<Dictionary<string, object>> metaframeSessionAnonymousDictionaries, 
            Collection<Dictionary<string, object>> metaframeSessionDownDictionaries, 
            Collection<Dictionary<string, object>> icaSessionDetailsDictionaries, 
            bool icaListenerTest, 
            bool imaTest,
            bool requestTicketTest,
            bool terminalServicesTest)
        {

            _applicationLogger.debug(String.Format("XenApp6StatusMapper.map({0})", hostname));
            String PASS = "Pass";
            String FAIL = "Fail";
            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();
            IAttributeGroupRecord attributeGroupRecord = _attributeGroupRecordProvider.get();
            int sessionCount_ICA_ACTIVE = metaframeSessionExplicitDictionaries.Count;
            int sessionCount_ICA_ANONYMOUS = metaframeSessionAnonymousDictionaries.Count;
            int sessionCount_ICA_DOWN = metaframeSessionDownDictionaries.Count;
            // A missing memory value defaults to 0, and an unparsable one also leaves the parsed
            // value at 0. As a result, a missing or bad total leaves both memory percentages at
            // -1.
            String memAvailable = (DictionaryHelpers.SafelyGet( memoryUsedDictionary, "AvailableKBytes") ?? 0).ToString();
            String totalMem = (DictionaryHelpers.SafelyGet( operatingSystemDictionary, "TotalVisibleMemorySize") ?? 0).ToString();
            ulong avail = 0;
            ulong.TryParse(memAvailable, out avail);
            ulong totalMemVal = 0;
            ulong.TryParse(totalMem, out totalMemVal);

            int memUsedPer = -1;
            int memFreePer = -1;
            // Integer division truncates the free share, and used is taken as its complement. For
            // example, 2,000,000 KB available of 8,000,000 KB gives 25 free and 75 used, and 1,000
            // of 3,000 gives 33 free and 67 used.
            if (totalMemVal >= 1)
            {
                memFreePer = (int)(100 * avail / totalMemVal);
                memUsedPer = 100- memFreePer;
            }
            // When no sample's Path contains the counter name, getDictionaryForPath returns an
            // empty dictionary. CookedValue is then absent, and the -1 default marks both CPU
            // figures as unknown.
            String perCPUUsed = (DictionaryHelpers.SafelyGet( getDictionaryForPath(cpuUsageDictionaries,PROCESSOR_TIME ), "CookedValue") ?? (-1)).ToString();
            double perCPUUsedValue = 0;
            int perCPUFree=-1;
            int perCPUUsedIn = -1;
            // The string check rejects the -1 default so that the CPU figures stay at -1. A real
            // reading of 37.6 rounds to 38 used and 62 free; Math.Round's default rounding sends
            // 36.5 to 36 and 37.5 to 38.
            if (double.TryParse(perCPUUsed, out perCPUUsedValue) && !perCPUUsed.Equals( "-1"))
            {
                perCPUUsedIn = (int)Math.Round(perCPUUsedValue,0);
                perCPUFree = 100 - perCPUUsedIn;
            }
            int upTime = -1;
            object lastBootUpTimeString = DictionaryHelpers.SafelyGet( operatingSystemDictionary, "LastBootUpTime");
            if (lastBootUpTimeString != null)
            {
                // The cast requires LastBootUpTime to be a string in WMI's DMTF date-time format.
                // The elapsed time is measured against local time and truncated to whole minutes,
                // so a boot 90.8 minutes ago reports 90.
                upTime = (int)(System.DateTime.Now - ManagementDateTimeConverter.ToDateTime((String)lastBootUpTimeString)).TotalMinutes;
            }
            
            double totalLatency = 0;
            int sessionCount = 0;
            foreach (Dictionary<string, object> dict in icaSessionDetailsDictionaries)
            {
                object name = DictionaryHelpers.SafelyGet( dict, "Name");
                // The entry named "_Server Total" is skipped so that it is not averaged in as one
                // more session.
                if (name != null && name.Equals( "_Server Total"))
                {
                    continue;
                }
                object LatencySessionAverage = DictionaryHelpers.SafelyGet( dict, "LatencySessionAverage");
                // Entries without a latency value are not counted at all. An entry whose value
                // does not parse adds 0 to the total but still raises sessionCount. For example,
                // two sessions at 20 and 40 give 60 / 2 = 30.
                if (LatencySessionAverage != null)
                {
                    float latVal = 0;
                    float.TryParse((LatencySessionAverage ?? "0").ToString(), out latVal);
                    totalLatency += latVal;
                    sessionCount++;
                }
            }
            double avgLat = 0;
            // With no usable sessions the average stays 0, which avoids dividing by zero.
            if (sessionCount > 0)
            {
                avgLat = totalLatency / sessionCount;
            }
            _applicationLogger.debug( "lat result: " + totalLatency + "/" + sessionCount + "=" + avgLat);

            // Values go into the record in this fixed sequence, and the trailing numbers give each
            // value's position counted from zero. Derived numbers are turned into strings with +""
            // before being added.
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "ServerName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "FarmName"));
            attributeGroupRecord.addString(getTrimmedZone(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "ZoneName")));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(metaframeServerDictionary, "LoginsEnabled"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "NumberOfSessions")); //4
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "NumberOfActiveSessions"));// 5
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "NumberOfDisconnectedSessions")); // 6
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet( metaframePresentationServerDictionary, "CumulativeServerLoad")); // 7
            attributeGroupRecord.addNumber(perCPUUsedIn+""); // 8
            attributeGroupRecord.addNumber(memUsedPer+""); //9
            attributeGroupRecord.addNumber(perCPUFree+""); // 10
            attributeGroupRecord.addNumber(memFreePer+""); //11
            // Each health-check flag is written as the text Pass or Fail.
            attributeGroupRecord.addString(icaListenerTest ? PASS : FAIL); //12
            attributeGroupRecord.addNumber(upTime+""); //13
            attributeGroupRecord.addString(imaTest ? PASS : FAIL); //14
            attributeGroupRecord.addString(requestTicketTest ? PASS : FAIL);//15
            attributeGroupRecord.addNumber(avgLat+""); //16
            attributeGroupRecord.addNumber(sessionCount_ICA_ACTIVE+""); //17
            attributeGroupRecord.addNumber(sessionCount_ICA_ANONYMOUS+""); //18
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet( metaframeServerDictionary, "ZoneRanking")); //19
            attributeGroupRecord.addNumber(sessionCount_ICA_DOWN+""); //20
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(loadEvaluatorDictionary, "LoadEvaluatorName")); //21
            attributeGroupRecord.addString(terminalServicesTest ? PASS : FAIL);//22

            attributeGroupData.add(attributeGroupRecord);
            return attributeGroupData;
        }

        /// <summary>
        /// Returns the first dictionary whose Path contains path, ignoring case, or else a new
        /// empty dictionary, so the caller never receives null. An empty path matches the first
        /// dictionary that has any Path, because IndexOf finds an empty string at index 0.
        /// </summary>
        private Dictionary<string, object> getDictionaryForPath(Collection<Dictionary<string,object>> dictionaries, string path )
        {
            Dictionary<string, object> dhit =dictionaries.Where(dictionary => DictionaryHelpers.SafelyGet( dictionary, "Path")!=null&&DictionaryHelpers.SafelyGet( dictionary, "Path").ToString().IndexOf(path, StringComparison.OrdinalIgnoreCase)>=0).FirstOrDefault();
            if (dhit == null)
            {
                dhit = new Dictionary<string, object>();
            }
            return dhit;
        }

        //ZoneName
        //""val out"" --->    "val out"
        public String getTrimmedZone(Object valueFromDictionary)
        {
            // Keeps only the text after the first double quote and drops every later quote. For
            // example, a"b c"d yields b cd, while a value with no quote yields an empty string, as
            // does a null or empty value. The cast throws if the dictionary holds a non-string.
            String zoneName = (String)valueFromDictionary;
            String zoneNameResult = "";
            if (!String.IsNullOrEmpty(zoneName))
            {
                CharEnumerator iter = zoneName.GetEnumerator();
                while (iter.MoveNext())
                {
                    String thisChar = iter.Current.ToString();
                    if (thisChar.Equals("\""))
                    {
                        //go to next index
                        while (iter.MoveNext())
                        {
                            thisChar = iter.Current.ToString();
                            if (!thisChar.Equals("\""))
                            {
                                zoneNameResult += thisChar;
                            }
                        }
                        // The inner loop has already consumed the rest of the string, so the outer
                        // loop stops here.
                        break;
                    }
                }
            }
            return zoneNameResult;
        }
    }
}
