/*
 * Builds one monitoring record from a server's IMA networking counters. It writes the server name,
 * farm name and zone name, then whatever AddBaseline appends, then the received and sent byte
 * rates passed through bytesToKB, then the connection count. The record goes into the returned
 * data set only when the helper reports it holds more than its essential attributes, so the result
 * holds zero or one record.
 */
using System.Collections.Generic;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using Ninject;

namespace XenApp.src.com.ibm.taltavel.agent.valmenia.virt.xap.mappers
{
    public class XenApp6ImaNetworkingMapper : IXenApp6ImaNetworkingMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        [Inject]
        public XenApp6ImaNetworkingMapper(
            IAttributeGroupDataProvider attributeGroupDataProvider,
            IAttributeGroupRecordProvider attributeGroupRecordProvider,
            IApplicationLogger applicationLogger,
            IAttributeGroupRecordHelper attributeGroupRecordHelper)
        {
            _attributeGroupDataProvider = attributeGroupDataProvider;
            _attributeGroupRecordProvider = attributeGroupRecordProvider;
            _applicationLogger = applicationLogger;
            _attributeGroupRecordHelper = attributeGroupRecordHelper;
        }

        public IAttributeGroupData map( string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Dictionary<string, object> imaNetworking )
        {
            _applicationLogger.debug( string.Format( "XenApp6ImaNetworkingMapper.map({0})", hostname ) );

            var result = _attributeGroupDataProvider.get();
            var newItem = _attributeGroupRecordProvider.get();

            newItem.addString( server.SafelyGet( "ServerName" ) );
            newItem.addString( farm.SafelyGet( "FarmName" ) );
            newItem.addString( server.SafelyGet( "ZoneName" ) );
            _attributeGroupRecordHelper.AddBaseline( newItem );

            // Attributes are positional: the order of these add calls fixes each value's column,
            // so inserting or reordering one shifts every later value.
            newItem.addNumber( DataConversionHelper.bytesToKB( imaNetworking.SafelyGet( "BytesReceivedPersec" ) ) );
            newItem.addNumber( DataConversionHelper.bytesToKB( imaNetworking.SafelyGet( "BytesSentPersec" ) ) );
            newItem.addNumber( imaNetworking.SafelyGet( "NetworkConnections" ) );

            // When the check fails, the empty data set is still returned rather than null.
            if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes( newItem ))
            {
                result.add( newItem );
            }

            return result;
        }
    }
}
