/*
 * Builds one performance record for a server by pairing twelve counter names, looked up through a
 * registry reader when the mapper is constructed, with counter samples whose Path contains those
 * names. The constructor must run before map, because it fills the static name fields that map and
 * getDictionaryForPath match against. Since those fields are static, every construction overwrites
 * them for all instances. map writes the server, farm and zone names, then the helper's baseline
 * values, then each counter's CookedValue. The record is added to the returned data only when the
 * helper finds it holds more than the essential attributes.
 */
using System.Collections.Generic;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using IApplicationLogger = com.ibm.taltavel.agent.valmenia.itm_core.IApplicationLogger;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6SecureTicketAuthorityMapper : IXenApp6SecureTicketAuthorityMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;
        
        /// <summary>
        /// These names are matched as case-insensitive substrings of each sample's Path; they keep
        /// their initializers until a constructor replaces them with the translated names.
        /// </summary>
        static string BAD_DATA_REQUEST_COUNT = "";
        static string BAD_REFRESH_REQUEST_COUNT = "";
        static string BAD_TICKET_REQUEST_COUNT = "";
        static string COUNT_OF_ACTIVE_TICKETS = "";
        static string GOOD_DATA_REQUEST_COUNT = "";
        static string GOOD_REFRESH_REQUEST_COUNT = "";
        static string GOOD_TICKET_REQUEST_COUNT = "";
        static string PEAK_ALL_REQUEST_RATE = "";
        static string PEAK_DATA_REQUEST_RATE = "";
        static string PEAK_TICKET_REFRESH_RATE = "";
        static string PEAK_TICKET_REQUEST_RATE = "";
        static string TICKET_TIMEOUT_COUNT = "";

        /// <summary>
        /// Dependencies come in through constructor injection, and map keeps nothing between calls
        /// apart from the shared static counter names.
        /// </summary>
        [Inject]
        public XenApp6SecureTicketAuthorityMapper(IAttributeGroupDataProvider attributeGroupDataProvider,
                                                  IAttributeGroupRecordProvider attributeGroupRecordProvider,
                                                  IApplicationLogger applicationLogger,
                                                  IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
            // A new reader is made on each construction, and each lookup below translates one
            // fixed counter name into the string that replaces its static field.
            RegistryReader registryReader = new RegistryReader(_applicationLogger, new RegistryWrapper());
            BAD_DATA_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Bad Data Request Count");
            BAD_REFRESH_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Bad Refresh Request Count");
            BAD_TICKET_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Bad Ticket Request Count");
            COUNT_OF_ACTIVE_TICKETS = registryReader.GetTranslatedString(@"STA Count of Active Tickets");
            GOOD_DATA_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Good Data Request Count");
            GOOD_REFRESH_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Good Refresh Request Count");
            GOOD_TICKET_REQUEST_COUNT = registryReader.GetTranslatedString(@"STA Good Ticket Request Count");
            PEAK_ALL_REQUEST_RATE = registryReader.GetTranslatedString(@"STA Peak All Request Rate");
            PEAK_DATA_REQUEST_RATE = registryReader.GetTranslatedString(@"STA Peak Data Request Rate");
            PEAK_TICKET_REFRESH_RATE = registryReader.GetTranslatedString(@"STA Peak Ticket Refresh Rate");
            PEAK_TICKET_REQUEST_RATE = registryReader.GetTranslatedString(@"STA Peak Ticket Request Rate");
            TICKET_TIMEOUT_COUNT = registryReader.GetTranslatedString(@"STA Ticket Timeout Count");
        }

        /// <summary>
        /// The counter collection can hold samples in any order, because each value is located by a
        /// Path substring match rather than by position; serverDictionary supplies ServerName and
        /// ZoneName, and farmDictionary supplies FarmName.
        /// </summary>
        public IAttributeGroupData map(string hostname,
                                                 Dictionary<string, object> serverDictionary,
                                                 Dictionary<string, object> farmDictionary,
                                                 System.Collections.ObjectModel.Collection<Dictionary<string, object>>
                                                     getCounterDictionaries)
        {
            _applicationLogger.debug(string.Format("XenApp6SecureTicketAuthorityMapper.map({0})", hostname));

            // One data container and a single record are obtained per call, so this mapper yields
            // at most one record each time.
            IAttributeGroupData attributeGroupData = _attributeGroupDataProvider.get();

            var attributeGroupRecord = _attributeGroupRecordProvider.get();

            // The three identity strings come first, ahead of the baseline and the counters, and
            // the record takes its values in the order of these add calls.
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(serverDictionary, "ServerName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(farmDictionary, "FarmName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(serverDictionary, "ZoneName"));

            // The helper's baseline values sit between the identity strings and the counter
            // values, so moving this call shifts every counter's position in the record.
            _attributeGroupRecordHelper.AddBaseline(attributeGroupRecord);
                    // Each counter contributes the CookedValue of its matched sample, in the order
                    // of the static fields from BAD_DATA_REQUEST_COUNT to TICKET_TIMEOUT_COUNT;
                    // adding a counter means adding a field, a constructor lookup and a call here
                    // at the intended position.
                    attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, BAD_DATA_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, BAD_REFRESH_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, BAD_TICKET_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, COUNT_OF_ACTIVE_TICKETS), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, GOOD_DATA_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, GOOD_REFRESH_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, GOOD_TICKET_REQUEST_COUNT), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, PEAK_ALL_REQUEST_RATE), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, PEAK_DATA_REQUEST_RATE), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, PEAK_TICKET_REFRESH_RATE), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, PEAK_TICKET_REQUEST_RATE), @"CookedValue"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(getDictionaryForPath(getCounterDictionaries, TICKET_TIMEOUT_COUNT), @"CookedValue"));

            // NOTE: adding a record which does NOT have more than the essential fields will cause
            // the agent to attempt to send the recordset when it is NOT full.  In this state, ITM
            // ignores the recordset and forces the agent to close the connection.  BTW, this is 
            // incorrect behavior on the part of ITM (page 2 of "Customizing monitoring behaviors"
            // within ITM help states that incomplete recordsets will be sent at the end of the 
            // data collection interval (DATAINT in KXXENV.ini))
            if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(attributeGroupRecord))
                attributeGroupData.add(attributeGroupRecord);

            // The container is returned even when the record was withheld, in which case nothing
            // from this call was added to it.
            return attributeGroupData;
        }

        /// <summary>
        /// Returns the first sample, in collection order, whose Path value contains path ignoring
        /// case. For example, a Path containing "STA Good Data Request Count" matches the path "sta
        /// good data request count". Samples without a Path are passed over. When nothing matches,
        /// an empty dictionary is returned, so the caller's CookedValue lookup works on an empty
        /// dictionary instead of null.
        /// </summary>
        private Dictionary<string, object> getDictionaryForPath(
            System.Collections.ObjectModel.Collection<Dictionary<string, object>> dictionaries,
            string path)
        {
            // The negated "IndexOf < 0" test is the same as IndexOf >= 0, so a match anywhere in
            // Path counts. The && short-circuit ensures ToString only runs once the null check has
            // passed.
            Dictionary<string, object> dictionary =
                dictionaries.Where(
                    d => DictionaryHelpers.SafelyGet(d, @"Path") != null && ! (DictionaryHelpers.SafelyGet(d, @"Path").ToString().IndexOf(path, System.StringComparison.OrdinalIgnoreCase) < 0)).
                    FirstOrDefault() ?? new Dictionary<string, object>();

            return dictionary;
        }

    }
}
