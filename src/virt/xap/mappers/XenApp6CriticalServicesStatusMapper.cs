/*
 * Builds one status record for each collected service entry whose Name appears in serviceListing
 * on a XenApp 6 server. map walks the service dictionaries and skips any entry whose Name matches
 * no listed name. For each match it appends the server, farm and zone names, a baseline from the
 * record helper, then the service's status and names and the shortened Citrix version. A record
 * joins the returned data only when ContainsMoreThanEssentialAttributes returns true, so the
 * result can hold fewer records than there are matches, or none.
 */
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6CriticalServicesStatusMapper : IXenApp6CriticalServicesStatusMapper
    {
        /// <summary>
        /// The list is public and mutable, so callers can change which services are reported.
        /// Matching against it is exact and case-sensitive, so a Name of "termservice" matches
        /// nothing.
        /// </summary>
        public List<string> serviceListing = new List<string>{
                "IMAService",
                "CitrixWMIService",
                "IMAAdvanceSrv",
                "CtxHttp",
                "CitrixXTEServer",
                "TermService"
        };

        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        [Inject]
        public XenApp6CriticalServicesStatusMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger, 
           IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }
        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> criticalServices)
        {
            _applicationLogger.debug(string.Format("XenApp6CriticalServicesStatusMapper.map({0})", hostname));

            var attributeGroupData = _attributeGroupDataProvider.get();

            foreach (var criticalServiceDictionary in criticalServices)
            {
                // A null Name never matches, because string Equals returns false for null. Several
                // entries with the same listed Name each produce their own record.
                if (serviceListing.Any(serviceEntry => serviceEntry.Equals(DictionaryHelpers.SafelyGet(criticalServiceDictionary, "Name"))))
                {
                    // A new record is taken for each matching service, because one record holds
                    // the values of one service.
                    var attributeGroupRecord = _attributeGroupRecordProvider.get();

                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "ServerName"));
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(farm, "FarmName"));
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "ZoneName"));
                    _attributeGroupRecordHelper.AddBaseline(attributeGroupRecord);
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(criticalServiceDictionary, "Status"));
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(criticalServiceDictionary, "Name"));
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(criticalServiceDictionary, "DisplayName"));
                    attributeGroupRecord.addString(CitrixVersionShortener.Shorten(DictionaryHelpers.SafelyGet(server, "CitrixVersion")));
                    // Name is appended a second time, as the last value after the version.
                    attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(criticalServiceDictionary, "Name"));

                    if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes(attributeGroupRecord))
                    {
                        attributeGroupData.add(attributeGroupRecord);      
                    }
                }
            }
            
            return attributeGroupData;
        }
    }
}
