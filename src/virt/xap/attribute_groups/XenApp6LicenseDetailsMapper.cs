/*
 * Builds one monitoring record of license-server response times and connection status for a
 * server. The constructor passes each English counter name to a RegistryReader and keeps the
 * returned strings in static fields. map then finds, for each of those strings, the licensing
 * entry whose Path contains it, ignoring case, and records that entry's CookedValue. Because the
 * fields are static, every construction overwrites the names that all instances use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.ibm.taltavel.agent.valmenia.virt.xap.helpers;
using com.ibm.taltavel.agent.valmenia.virt.xap.mappers;
using com.ibm.taltavel.agent.valmenia.itm_core;
using Ninject;
using XenApp.com.ibm.taltavel.agent.valmenia.virt.xap.helpers;

namespace com.ibm.taltavel.agent.valmenia.virt.xap.attribute_groups
{
    public class XenApp6LicenseDetailsMapper : IXenApp6LicenseDetailsMapper
    {
        private readonly IAttributeGroupDataProvider _attributeGroupDataProvider;
        private readonly IAttributeGroupRecordProvider _attributeGroupRecordProvider;
        private readonly IApplicationLogger _applicationLogger;
        private readonly IAttributeGroupRecordHelper _attributeGroupRecordHelper;

        [Inject]
        public XenApp6LicenseDetailsMapper( 
            IAttributeGroupDataProvider attributeGroupDataProvider,
            IAttributeGroupRecordProvider attributeGroupRecordProvider,
            IApplicationLogger applicationLogger,
            IAttributeGroupRecordHelper attributeGroupRecordHelper )
	    {
		    _attributeGroupDataProvider = attributeGroupDataProvider;
		    _attributeGroupRecordProvider = attributeGroupRecordProvider;
		    _applicationLogger = applicationLogger;
		    _attributeGroupRecordHelper = attributeGroupRecordHelper;

            // Whatever string the reader returns for each English name becomes the text matched
            // against Path values in map.
            var localizer = new RegistryReader( _applicationLogger, new RegistryWrapper());
            AVERAGE_LICENSE_CHECKOUT_RESPONSE_TIME = localizer.GetTranslatedString("Average License Check-Out Response Time (ms)");
		    AVERAGE_LICENSE_CHECKIN_RESPONSE_TIME = localizer.GetTranslatedString( "Average License Check-In Response Time (ms)" );
		    LAST_RECORDED_LICENSE_CHECKOUT_RESPONSE_TIME = localizer.GetTranslatedString( "Last Recorded License Check-Out Response Time (ms)" );
		    LAST_RECORDED_LICENSE_CHECKIN_RESPONSE_TIME = localizer.GetTranslatedString( "Last Recorded License Check-In Response Time (ms)" );
		    LICENSE_SERVER_CONNECTION_FAILURE = localizer.GetTranslatedString( "License Server Connection Failure" );
		    MAXIMUM_LICENSE_CHECKOUT_RESPONSE_TIME = localizer.GetTranslatedString( "Maximum License Check-Out Response Time (ms)" );
		    MAXIMUM_LICENSE_CHECKIN_RESPONSE_TIME = localizer.GetTranslatedString( "Maximum License Check-In Response Time (ms)" );
	    }

        /// <summary>
        /// Counter names shared by all instances and rewritten by every constructor call.
        /// </summary>
        public static string AVERAGE_LICENSE_CHECKOUT_RESPONSE_TIME = "";
	    public static string AVERAGE_LICENSE_CHECKIN_RESPONSE_TIME = "";
	    public static string LAST_RECORDED_LICENSE_CHECKOUT_RESPONSE_TIME = "";
	    public static string LAST_RECORDED_LICENSE_CHECKIN_RESPONSE_TIME = "";
	    public static string LICENSE_SERVER_CONNECTION_FAILURE = "";
	    public static string MAXIMUM_LICENSE_CHECKOUT_RESPONSE_TIME = "";
        public static string MAXIMUM_LICENSE_CHECKIN_RESPONSE_TIME = "";

        public IAttributeGroupData map(string hostname, Dictionary<string, object> server, Dictionary<string, object> farm, Collection<Dictionary<string, object>> licensing)
        {
            _applicationLogger.debug( string.Format( "XenApp6LicenseDetailsMapper.map({0})", hostname ) );

            var result = _attributeGroupDataProvider.get();
            var newItem = _attributeGroupRecordProvider.get();

            // Columns are positional: three identity strings and the baseline come first, then the
            // seven counters in the fixed order below.
            newItem.addString( server.SafelyGet( "ServerName" ) );
            newItem.addString( farm.SafelyGet( "FarmName" ) );
            newItem.addString( server.SafelyGet( "ZoneName" ) );
            _attributeGroupRecordHelper.AddBaseline( newItem );

            // Each average, last-recorded and maximum pair adds check-in before check-out, the
            // reverse of the field declaration order, and the record layout depends on this order.
            // A counter with no matching entry is read from an empty dictionary, so its attribute
            // is whatever SafelyGet yields for a missing key.
            newItem.addNumber( getDictionaryForPath( licensing, AVERAGE_LICENSE_CHECKIN_RESPONSE_TIME).SafelyGet( "CookedValue" ) );
            newItem.addNumber( getDictionaryForPath( licensing, AVERAGE_LICENSE_CHECKOUT_RESPONSE_TIME).SafelyGet( "CookedValue" ) );
            newItem.addNumber( getDictionaryForPath( licensing, LAST_RECORDED_LICENSE_CHECKIN_RESPONSE_TIME ).SafelyGet( "CookedValue" ) );
            newItem.addNumber( getDictionaryForPath( licensing, LAST_RECORDED_LICENSE_CHECKOUT_RESPONSE_TIME ).SafelyGet( "CookedValue" ) );
            // The connection failure counter is the only one added as a string.
            newItem.addString( getDictionaryForPath( licensing, LICENSE_SERVER_CONNECTION_FAILURE).SafelyGet( "CookedValue" ) );
            newItem.addNumber( getDictionaryForPath( licensing, MAXIMUM_LICENSE_CHECKIN_RESPONSE_TIME ).SafelyGet( "CookedValue" ) );
            newItem.addNumber( getDictionaryForPath( licensing, MAXIMUM_LICENSE_CHECKOUT_RESPONSE_TIME).SafelyGet( "CookedValue" ) );

            if (_attributeGroupRecordHelper.ContainsMoreThanEssentialAttributes( newItem ))
            {
                result.add( newItem );
            }

            return result;
        }

        /// <summary>
        /// Returns the first dictionary, in collection order, whose Path value contains the given
        /// name ignoring case. For example, a Path ending in "\Average License Check-In Response
        /// Time (ms)" matches that name in any letter case. Because this is a substring test,
        /// collection order decides which entry wins when several paths contain the name.
        /// </summary>
        private Dictionary<string, object> getDictionaryForPath( Collection< Dictionary< string, object >> dictionaries, string path )
        {
            var dictionary = dictionaries
                .Where( dictionarie => 
                    dictionarie.SafelyGet( "Path" ) != null && 
                    dictionarie.SafelyGet( "Path" ).ToString()
                        .IndexOf( path, StringComparison.OrdinalIgnoreCase ) >= 0 )
                .FirstOrDefault();

            // Returning an empty dictionary instead of null lets each caller chain SafelyGet
            // without a null check.
            if(dictionary == null)
            {
                dictionary = new Dictionary<string, object>();
            }

            return dictionary;
        }
    }
}
