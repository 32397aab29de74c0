/*
 * Flattens a XenApp server's configuration into one record. The record holds the server's
 * identity, folder and election settings, addresses, OS and Citrix product details, licensing,
 * logon and port settings, and then the FQDN and database IP passed in. Values come from three
 * dictionaries read through DictionaryHelpers.SafelyGet and are appended in a fixed order, each
 * with the add method for its kind: string, array, boolean or number. The record is added to the
 * returned data without the essential-attribute check that the summary and services mappers apply.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.itm_core;
using com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using Ninject;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenAppConfigurationSubnodeMapper : IXenApp6ConfigurationSubnodeMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;

        [Inject]
        public XenAppConfigurationSubnodeMapper(IAttributeGroupDataProvider attributeGroupDataProvider, IAttributeGroupRecordProvider attributeGroupRecordProvider, IApplicationLogger applicationLogger)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
        }
        /// <summary>
        /// hostname appears only in the debug message, and the record's server name comes from the
        /// server dictionary instead. Only PortNumber is read from rdpPort.
        /// </summary>
        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> rdpPort, Dictionary<string, object> farm, string databaseIp, string fqdn)
        {
            _applicationLogger.debug(string.Format("XenApp6ConfigurationSubnodeMapper.map({0})", hostname));
   
            var attributeGroupData = _attributeGroupDataProvider.get();
            var attributeGroupRecord = _attributeGroupRecordProvider.get();

            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "ServerName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(farm, "FarmName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "ZoneName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "FolderPath"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "ElectionPreference"));
            // The raw object returned by SafelyGet is passed straight to addArray, with no
            // conversion here; the boolean and number values below are passed the same way.
            attributeGroupRecord.addArray(DictionaryHelpers.SafelyGet(server, "IPAddresses"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "OSVersion"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "OSServicePack"));
            attributeGroupRecord.addBoolean(DictionaryHelpers.SafelyGet(server, "Is64Bit"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixProductName"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixVersion"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixEdition"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixEditionString"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixServicePack"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixInstallDate"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "CitrixInstallPath"));
            attributeGroupRecord.addString(DictionaryHelpers.SafelyGet(server, "LicenseServerName"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(server, "LicenseServerPortNumber"));
            attributeGroupRecord.addBoolean(DictionaryHelpers.SafelyGet(server, "LogOnsEnabled"));
            // The ICA port comes from the server dictionary, while the RDP port on the next line
            // comes from the separate rdpPort dictionary.
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(server, "IcaPortNumber"));
            attributeGroupRecord.addNumber(DictionaryHelpers.SafelyGet(rdpPort, "PortNumber"));
            // fqdn and databaseIp are appended as given, with no check here, and they close the
            // record in that order; swapping the two lines swaps their slots.
            attributeGroupRecord.addString(fqdn);
            attributeGroupRecord.addString(databaseIp);

            attributeGroupData.add(attributeGroupRecord);
            return attributeGroupData;
        }
    }
}
