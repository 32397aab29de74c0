/*
 * Condenses a XenApp 6 server's published-application list into one summary record. The record
 * holds the server, farm and zone names, then a total count, counts by enabled state and counts by
 * application type. map counts the application dictionaries with LINQ and then appends every value
 * to a single record in a fixed order, with the record helper inserting a baseline between the
 * names and the counts. The record goes into the returned data only when the helper's
 * ContainsMoreThanEssentialAttributes check returns true, so the returned data can be empty.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6ApplicationsSummaryMapper : IXenApp6ApplicationsSummaryMapper
    {
        /// <summary>
        /// The providers are asked for a data container and a record on every map call rather than
        /// once at construction, so nothing built by one call is carried into the next.
        /// </summary>
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        /// <summary>
        /// Ninject picks this constructor through the attribute and supplies all four dependencies;
        /// none of them is checked for null here.
        /// </summary>
        [Inject]
        public XenApp6ApplicationsSummaryMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger,
            IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }
        /// <summary>
        /// xaApplicationDictionaries is used directly through Count and LINQ, so it must not be
        /// null; an empty collection yields a record whose eleven counts are all zero.
        /// </summary>
        public IAttributeGroupData map(string hostname, Dictionary<string, object> xaServerDictionary, Dictionary<string, object> xaFarmDictionary, Collection<Dictionary<string, object>> xaApplicationDictionaries)
        {
            _applicationLogger.debug(string.Format("XenApp6ApplicationSummaryMapper.map({0})", hostname));

            var attributeGroupData = _attributeGroupDataProvider.get();
            // Each count below compares the ToString() of a dictionary value with an exact,
            // case-sensitive string. A boolean true and the string "True" both count as enabled,
            // but "true" counts as neither enabled nor disabled. An entry for which SafelyGet
            // returns null for Enabled is left out of both counts, and one with a null
            // ApplicationType is left out of every type count, the others count included.
            var attributeGroupRecord = _attributeGroupRecordProvider.get();

            //applicationsEnabled
            int applicationsEnabled    = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "Enabled") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "Enabled").ToString().Equals("True")));
            //applicationsDisabled
            int applicationsDisabled   = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "Enabled") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "Enabled").ToString().Equals("False")));
            //applicationType = ServerInstalled
            int applicationServerInstalled  = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("ServerInstalled")));
            //applicationType = ServerDesktop
            int applicationServerDesktop    = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("ServerDesktop")));
            //applicationType = Content
            int applicationContent          = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("Content")));
            //applicationType = StreamedToServer
            int applicationStreamedToServer = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToServer")));
            //applicationType = StreamedToClient
            int applicationStreamedToClient = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToClient")));
            //applicationType = StreamedToCOrI
            int applicationStreamedClientOrInstalled = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToCOrI")));
            //applicationType = StreamedToCSTA
            int applicationStreamedClientOrSideToFile = xaApplicationDictionaries.Count(dictionary => (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null) &&
                                                                                       (DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToCSTA")));
            //not( applicationType = null || serverInstalled || serverDesktop || Content || streamedToServer || streamedToClient || streamedToCOrI || StreamedToCSTA)
            int applicationTypeOthers  = xaApplicationDictionaries.Where(dictionary => DictionaryHelpers.SafelyGet(dictionary, "ApplicationType") != null).
                                                                Count(dictionary => (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("ServerInstalled")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("ServerDesktop")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("Content")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToServer")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToClient")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToCOrI")) &&
                                                                                    (!DictionaryHelpers.SafelyGet(dictionary, "ApplicationType").ToString().Equals("StreamedToCSTA")));
            
            // The add calls carry no names, so the order of appends alone decides which slot each
            // value lands in: three names, the baseline, the total, enabled, disabled, the seven
            // named types, then others. Reordering these lines moves values between slots.
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(xaServerDictionary, "ServerName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(xaFarmDictionary, "FarmName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(xaServerDictionary, "ZoneName"));
            // The baseline is appended after the zone name and before the counts, so it sits
            // between the identity strings and the numbers.
            _attributeGroupRecordHelper.AddBaseline(attributeGroupRecord); 
            // The total is the raw collection size, so the buckets need not add up to it. For
            // example, apps typed ServerInstalled, Content, "X" and null give a total of 4, with
            // ServerInstalled 1, Content 1 and others 1, which sums to 3.
            attributeGroupRecord.addNumber(xaApplicationDictionaries.Count);
            attributeGroupRecord.addNumber(applicationsEnabled);
            attributeGroupRecord.addNumber(applicationsDisabled);
            attributeGroupRecord.addNumber(applicationServerInstalled);
            attributeGroupRecord.addNumber(applicationServerDesktop);
            attributeGroupRecord.addNumber(applicationContent);
            attributeGroupRecord.addNumber(applicationStreamedToServer);
            attributeGroupRecord.addNumber(applicationStreamedToClient);
            attributeGroupRecord.addNumber(applicationStreamedClientOrInstalled);
            attributeGroupRecord.addNumber(applicationStreamedClientOrSideToFile);
            // Others counts non-null types that match none of the seven names, such as "X" or a
            // differently cased "content".
            attributeGroupRecord.addNumber(applicationTypeOthers);
            
            // A record that fails this check is dropped, and the data is returned without it.
            if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(attributeGroupRecord))
            {
                attributeGroupData.add(attributeGroupRecord);
            }

            return attributeGroupData;
        }
    }
}
