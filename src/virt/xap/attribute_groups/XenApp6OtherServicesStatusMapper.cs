/*
 * Reports the status of a fixed set of Citrix services on one server, choosing the set by the
 * server's Citrix version. The map method reads CitrixVersion from the server dictionary, shortens
 * it, and picks the 6.0 or 6.5 service-name list; any other version leaves the list empty. It then
 * walks the supplied service dictionaries. For each one whose Name exactly matches a listed entry,
 * it emits a record that combines server, farm and zone identity with the service's status, names
 * and the shortened version.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6OtherServicesStatusMapper : IXenApp6OtherServicesStatusMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        /// <summary>
        /// Entries are compared exactly and case-sensitively against each service's Name value. The
        /// 6.5 list below is this list plus CitrixICAFileSigningService and
        /// CitrixXenAppCommandsRemoting.
        /// </summary>
        public List<String> xenApp60OtherServices = new List<string>() {"Citrix Encryption Service", "CitrixHealthMon", "CtxAudioSvc", "ctxcpuSched",
                                                                "Citrix 64-bit Virtual Memory Optimization", "CTXCPUBal", "CitrixProtocolTransition", "CdfSvc", "Citrix EUEM", "CitrixCseEngine", "CtxFlashSvc",
                                                                "MFCom", "cpsvc", "CtxSmartCardSvc", "RadeHlprSvc", "RadeSvc", "Citrix Virtual Memory Optimization", "Citrix SMA Service",  
                                                                "Citrix XenApp Fundamentals Service", "Citrix Licensing", "CtxLSPortSvc", "Citrix_GTLicensingProv"};

        public List<String> xenApp65OtherServices = new List<string>() {"Citrix Encryption Service", "CitrixHealthMon", "CtxAudioSvc", "ctxcpuSched",
                                                                "Citrix 64-bit Virtual Memory Optimization", "CTXCPUBal", "CitrixProtocolTransition", "CdfSvc", "Citrix EUEM", "CitrixCseEngine", "CtxFlashSvc",
                                                                "CitrixICAFileSigningService", "MFCom", "cpsvc", "CtxSmartCardSvc", "RadeHlprSvc", "RadeSvc", "Citrix Virtual Memory Optimization", "CitrixXenAppCommandsRemoting",
                                                                "Citrix SMA Service", "Citrix XenApp Fundamentals Service", "Citrix Licensing", "CtxLSPortSvc", "Citrix_GTLicensingProv"};

        [Inject]
        public XenApp6OtherServicesStatusMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }

        public IAttributeGroupData map(
            string hostname,
            Dictionary<String, object> server,
            Dictionary<String, object> farm,
            System.Collections.ObjectModel.Collection<Dictionary<String, object>> service)
        {
            _applicationLogger.debug(String.Format("XenApp6OtherServicesStatusMapper.map({0})", hostname));
            IAttributeGroupData agd = _attributeGroupDataProvider.get();
            // A null version value becomes an empty string here. Either an empty or a null version
            // ends the call with an empty container before any service is examined.
            String citrixVersion = (server.SafelyGet("CitrixVersion") ?? "").ToString();
            if (String.IsNullOrEmpty(citrixVersion))
            {
                return agd;
            }
            // The list starts empty, so a shortened version other than 6.0 or 6.5, such as 7.5,
            // matches nothing and the loop adds no records.
            List<String> citrixOtherServices = new List<string>();
            String citrixShortenedVersion = CitrixVersionShortener.Shorten(citrixVersion);
            if (citrixShortenedVersion.Equals("6.0"))
            {
                citrixOtherServices = xenApp60OtherServices;
            }
            else if (citrixShortenedVersion.Equals("6.5"))
            {
                citrixOtherServices = xenApp65OtherServices;
            }
            foreach (Dictionary<String, object> serviceDictionary in service)
            {
                // string.Equals(object) is true only when the Name value is a string with
                // identical characters, so a non-string or differently cased name is skipped. A
                // service that appears twice in the input produces two records.
                if (citrixOtherServices.Any(serviceEntry => serviceEntry.Equals(serviceDictionary.SafelyGet("Name"))))
                {
                    // Unlike the other two mappers, these records get no baseline and no
                    // essential-attribute check, so every matching service is kept.
                    IAttributeGroupRecord agr = _attributeGroupRecordProvider.get();
                    agr.addString(server.SafelyGet("ServerName"));
                    agr.addString(farm.SafelyGet("FarmName"));
                    agr.addString(server.SafelyGet("ZoneName"));
                    agr.addString(serviceDictionary.SafelyGet("Status"));
                    agr.addString(serviceDictionary.SafelyGet("Name"));
                    agr.addString(serviceDictionary.SafelyGet("DisplayName"));
                    // The shortened form of the version is stored here, not the raw CitrixVersion
                    // string.
                    agr.addString(citrixShortenedVersion);
                    agr.addString(serviceDictionary.SafelyGet("Name"));
                    agd.add(agr);
                }
            }            
            return agd;
        }
    }
}
